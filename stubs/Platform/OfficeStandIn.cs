// Stand-in for the office's web service (IWebServiceMain: the office's server that every request after the sign-in goes to, at the address
// that the HQ login server gives at sign-in) and for the device's client of it. The client posts the request's JSON to that URL; the server
// reads the method and its parameters and answers with the result's JSON as the text of an XML node (an office's refusal as xamError, a
// method it does not serve as msg), as ProcessXamarin reads it. It serves what the first pages and a BYOD sign-in ask, for one office as it
// stands when new: the devices that asked, its e-service log, no rows in the devices' caches; patients only where the office adds them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Newtonsoft.Json;
using PritaVia.Base;
using RenneRen;

namespace Platform {
	///<summary>The device's client of the office's web service.</summary>
	public class OfficeClient : IWebServiceMain {
		private static readonly HttpClient _http=new HttpClient { Timeout=TimeSpan.FromSeconds(10) };

		public async Task<XmlNode> ProcessXamarinRequest(string dtoString,string serviceURL) {
			HttpResponseMessage response=await _http.PostAsync(serviceURL,new StringContent(dtoString,Encoding.UTF8,"application/json"));
			response.EnsureSuccessStatusCode();
			XmlDocument doc=new XmlDocument();
			doc.LoadXml(await response.Content.ReadAsStringAsync());
			return doc.DocumentElement;
		}
	}

	///<summary>The office's web service on this machine, at the URL it is given (a localhost one).</summary>
	public partial class OfficeServer : LocalServer {
		public readonly string URL;
		///<summary>The office lets a device that asks for the first time in (as when the staff allow it in the office's list of mobile devices).</summary>
		public bool AllowNewDevices=true;
		///<summary>The office's eClipboard setting: patients check themselves in at the kiosk.</summary>
		public bool AllowSelfCheckin=true;
		///<summary>The office's eClipboard setting: the message that the kiosk shows a patient who has checked in.</summary>
		public string MessageComplete="Thank you for checking in. Please have a seat; we will be with you shortly.";
		///<summary>The office's user (its staff sign in with it, e.g. to let a kiosk be signed out).</summary>
		public string UserName="Admin";
		public string UserPassword="admin1";
		///<summary>The office's eClipboard setting: a patient who checks in at the kiosk confirms with a code sent to their email or phone.</summary>
		public bool DoTwoFactorAuth=true;
		///<summary>The code that the office sends a patient who opens a check-in link or (as the setting above asks) checks in at the kiosk.</summary>
		public string ByodCode="654321";
		public readonly List<Device> ListDevices=new List<Device>();
		public readonly List<PatientX> ListPatients=new List<PatientX>();
		public readonly List<AppointmentX> ListAppointments=new List<AppointmentX>();
		///<summary>The BYOD token of each check-in link that the office sent, with the patient it was sent to.</summary>
		public readonly Dictionary<string,long> DictByodTokens=new Dictionary<string,long>();
		///<summary>The office's rows that the devices cache (definitions, providers ...), by signal kind: in a new office, its dentist, its image category and its treatment priorities.</summary>
		public readonly List<Row> ListRows=new List<Row> { new Row { SignalType=SignalType.Provider,PrimaryKey=1,XamModel=new ProviderX { ProvNum=1,FName="Dan",LName="Hall",Abbreviation="DH",
			PreferredName="Dr. Hall",IsErxClinician=true },
			DateTChanged=DateTime.Now },new Row { SignalType=SignalType.Def,PrimaryKey=1,XamModel=new DefX { DefNum=1,Category=DefCat.ImageCats,ItemName="Documents" },
			DateTChanged=DateTime.Now } };
		///<summary>The patients' documents (scans, forms ...) that the office keeps: the patient, the document and its file's bytes.</summary>
		public readonly List<(long patNum,DocumentX doc,byte[] bytes)> ListDocuments=new List<(long,DocumentX,byte[])>();
		///<summary>The e-service log: each action, the patient and the session's guid.</summary>
		public readonly List<(EServiceLogEnumX.eServiceAction action,long patNum,string logGuid)> ListEServiceLogs=new List<(EServiceLogEnumX.eServiceAction,long,string)>();
		///<summary>The security log: each entry's permission, user and text.</summary>
		public readonly List<(SecurityLogX.PermissionXs permType,long userNum,string logText)> ListSecurityLogs=new List<(SecurityLogX.PermissionXs,long,string)>();
		///<summary>The texts and emails that the office sent: the patient and the message.</summary>
		public readonly List<(long patNum,string text)> ListTexts=new List<(long,string)>();

		public class Device {
			public long MobileAppDeviceNum;
			public string DeviceName;
			public string UniqueID;
			public long ClinicNum;
			public bool IsAllowed;
			public bool IsBYOD;
			public MADPageX Page;
		}

		public class Row {
			public SignalType SignalType;
			public long PrimaryKey;
			public XamModel XamModel;
			public DateTime DateTChanged;
		}

		public OfficeServer(string url) : base(url) {
			URL=url;
			ListRows.AddRange(TxPriorityRows());
			ListRows.AddRange(OperatoryRows());
			AddPerioColors();
		}

		///<summary>The office adds a patient (born 1/1/1980, with an email and a phone), books them for an hour at 9 AM today with its dentist in its first
		///operatory and sends them a check-in link;
		///returns the link's token.</summary>
		public string SendCheckinLink(string fName,string lName) {
			lock(this) {
				PatientX patient=new PatientX { PatNum=ListPatients.Count+1,FName=fName,LName=lName,Birthdate=new DateTime(1980,1,1),
					Email=fName.ToLower()+"@example.com",WirelessPhone="5035550100" };
				ListPatients.Add(patient);
				ListAppointments.Add(new AppointmentX { AptNum=ListAppointments.Count+1,PatNum=patient.PatNum,AptDateTime=DateTime.Today.AddHours(9),ProvNum=1,
					OperatoryNum=1,Pattern="XXXXXXXXXXXX" });
				string token=Guid.NewGuid().ToString("N");
				DictByodTokens[token]=patient.PatNum;
				return token;
			}
		}

		///<summary>Whether the user name and password are the office user's.</summary>
		private bool IsUser(string userName,string password) {
			return userName==UserName && password==UserPassword;
		}

		///<summary>The office files a document of the patient's under its image category.</summary>
		public void AddDocument(long patNum,string fileName,string description,byte[] bytes) {
			lock(this) {
				ListDocuments.Add((patNum,new DocumentX { DocNum=ListDocuments.Count+1,DocCategory=1,FileName=fileName,Description=description },bytes));
			}
		}

		protected override string Answer(string method,string requestJSON) {
			XamarinRequest request=XamConvert.DeserializeObject<XamarinRequest>(requestJSON);
			string dtoInfoJson=Compression.HasIndicator(request.XamarinDtoInfoJson) ? Compression.Decompress(request.XamarinDtoInfoJson) : request.XamarinDtoInfoJson;
			XamarinDtoInfo info=XamConvert.DeserializeObject<XamarinDtoInfo>(dtoInfoJson);
			List<string> listParams=info.ListSerializedParameters;
			T Param<T>(int index) => XamConvert.DeserializeObject<T>(listParams[index]);
			object result=null;
			lock(this) {
				switch(info.MethodName) {
					case "SetPageFromDevice_21_4_1":
						Device device=FindDevice(Param<string>(0));
						if(device!=null) {
							device.Page=Param<MADPageX>(1);
						}
						break;
					case "IsDeviceAllowed_21_2_1"://deviceName,uniqueIdCur,uniqueIdOld,clinicNum,isBYOD
						device=FindDevice(Param<string>(1)) ?? FindDevice(Param<string>(2));
						if(device==null) {
							device=new Device { MobileAppDeviceNum=ListDevices.Count+1,IsAllowed=AllowNewDevices };
							ListDevices.Add(device);
						}
						(device.DeviceName,device.UniqueID,device.ClinicNum,device.IsBYOD)=(Param<string>(0),Param<string>(1),Param<long>(3),Param<bool>(4));
						result=new ValidationResultX { IsDeviceValid=device.IsAllowed,MobileAppDeviceNum=device.MobileAppDeviceNum,AllowSelfCheckin=AllowSelfCheckin,
							MessageComplete=MessageComplete };
						break;
					case "UpdateDeviceName_22_2_52"://deviceName,uniqueIdCur,uniqueIdOld,clinicNum: the office renames the device (false for one it lacks)
						device=FindDevice(Param<string>(1)) ?? FindDevice(Param<string>(2));
						if(device!=null) {
							device.DeviceName=Param<string>(0);
						}
						result=device!=null;
						break;
					case "GetSignalsForDevice_19_3_1":
						result=GetSignals(Param<SignalRequestX>(0));
						break;
					case "MakeEServiceLogEntry_22_2_0"://eServiceAction,eServiceType,keyType,clinicNum,patNum,FKey,logGuid,note
						//A session's first entry starts the session and answers its guid; the later ones carry that guid.
						string logGuid=Param<string>(6);
						result="";
						if(string.IsNullOrEmpty(logGuid)) {
							logGuid=Guid.NewGuid().ToString();
							result=logGuid;
						}
						ListEServiceLogs.Add((Param<EServiceLogEnumX.eServiceAction>(0),Param<long>(4),logGuid));
						break;
					case "ValidateUserForCheckin_19_2_1":
						result=IsUser(Param<string>(0),Param<string>(1));
						break;
					//The staff app's sign-in (ODMobile): the user's number, 0 for a wrong user name or password; its text messages, the newest of each
					//phone number (none: the codes that the office sends are no conversation).
					case "ValidateUserForMobileWeb_19_2_1":
						result=IsUser(Param<string>(0),Param<string>(1)) ? 1L : 0L;
						break;
					case "GetNewestMessageByPhoneNumber_19_3_1":
						result=new List<Tuple<string,SmsX>>();
						break;
					case "MakeLogEntry_22_1_1"://permType,userNum,logText
						ListSecurityLogs.Add((Param<SecurityLogX.PermissionXs>(0),Param<long>(1),Param<string>(2)));
						break;
					case "GetPatientsForSearch_19_3_1"://searchText,amount,offset,clinicNum: a page of the patients whose name holds the text
						result=ListPatients.FindAll(x => (x.FName+" "+x.LName).ToLower().Contains(Param<string>(0).ToLower())).Skip(Param<int>(2)).Take(Param<int>(1)).ToList();
						break;
					case "GetAllDocumentXForPat_22_3_1"://patNum
						result=ListDocuments.Where(x => x.patNum==Param<long>(0)).Select(x => x.doc).ToList();
						break;
					case "GetDocumentDataByteX_20_1_1"://docNum: the file's bytes, tagged with its name
						var document=ListDocuments.Find(x => x.doc.DocNum==Param<long>(0));
						result=new MobileDataByteX { RawBase64Data=Convert.ToBase64String(document.bytes),RawBase64Tag=Convert.ToBase64String(Encoding.UTF8.GetBytes(document.doc.FileName)) };
						break;
					case "SendByod2FactorAuth_20_3_1":
						if(!DictByodTokens.TryGetValue(Param<string>(0),out long patNum)) {
							result=new XamException("This check-in link is not valid. Please contact your office.");
							break;
						}
						ListTexts.Add((patNum,"Your check-in code: "+ByodCode));
						result=Tuple.Create(patNum,ByodCode);
						break;
					case "GetCheckinForPatient_21_4_1"://fName,lName,birthdate,aptDate,mobileAppDeviceNum,patNum
						//The patient of that name and birthdate with their appointments of the day (none for a patient the office lacks).
						PatientX patient=ListPatients.Find(x => x.FName.ToLower()==Param<string>(0).ToLower() && x.LName.ToLower()==Param<string>(1).ToLower()
							&& x.Birthdate.Date==Param<DateTime>(2).Date);
						result=new CheckinX { Patient=patient,Appointments=ListAppointments.FindAll(x => x.PatNum==patient?.PatNum && x.AptDateTime.Date==Param<DateTime>(3).Date),
							Clinics=new List<ClinicX> { new ClinicX() },DoTwoFactorAuth=DoTwoFactorAuth,DoTakePicture=DoTakePicture,ListTreatmentPlans=CheckinTreatPlans(patient?.PatNum??0),
							TwoFactorAuthOptions=(string.IsNullOrEmpty(patient?.Email) ? 0 : AvailableTwoFactorMethods.EmailAvailable)
								|(string.IsNullOrEmpty(patient?.WirelessPhone) ? 0 : AvailableTwoFactorMethods.SmsAvailable) };
						break;
					case "DoTwoFactorAuthentication_21_2_1"://clinicNum,email,wirelessPhone
						//The code goes to the email or else the phone given, and the app compares what the patient types with it.
						patient=ListPatients.Find(x => Param<string>(1)!="" ? x.Email==Param<string>(1) : x.WirelessPhone==Param<string>(2));
						ListTexts.Add((patient.PatNum,"Your check-in code: "+ByodCode));
						result=ByodCode;
						break;
					default:
						if(AnswerPayPlans(info.MethodName,listParams,out result) || AnswerClinician(info.MethodName,listParams,out result)
							|| AnswerMedicalInfo(info.MethodName,listParams,out result) || AnswerReports(info.MethodName,listParams,out result)
							|| AnswerUnlockCodes(info.MethodName,listParams,out result) || AnswerPayments(info.MethodName,listParams,out result)
							|| AnswerExamSheets(info.MethodName,listParams,out result) || AnswerTreatPlans(info.MethodName,listParams,out result)
							|| AnswerPerio(info.MethodName,listParams,out result) || AnswerPatients(info.MethodName,listParams,out result)
							|| AnswerCheckin(info.MethodName,listParams,out result)
							|| AnswerAppointments(info.MethodName,listParams,out result)) {
							break;
						}
						return Reply("msg","The office's web service does not serve "+info.ClassName+"."+info.MethodName+".");
				}
			}
			//An answer that is an exception is the office's refusal, whose message the app shows.
			return result is Exception refusal ? Reply("xamError",JsonConvert.SerializeObject(new { refusal.Message }))
				: Reply("result",result==null ? "" : XamConvert.SerializeObject(result,result.GetType()));
		}

		private static string Reply(string nodeName,string text) {
			return "<Reply><"+nodeName+">"+SecurityElement.Escape(text)+"</"+nodeName+"></Reply>";
		}

		private Device FindDevice(string uniqueID) {
			return string.IsNullOrEmpty(uniqueID) ? null : ListDevices.Find(x => x.UniqueID==uniqueID);
		}

		///<summary>The devices' cache: for each kind asked for, the keys of all the office's rows of that kind and the rows changed since the time
		///the device gave.</summary>
		private MobileCacheResultX GetSignals(SignalRequestX request) {
			//An office without clinics (the practice is clinic 0), whose devices poll every 7 seconds and start anew after 12 hours, with eRx (its dentist
			//prescribes), whose schedule steps by 10 minutes; its user, when asked: an employee, who sends eRx as one of the office's eRx clinicians.
			MobileCacheResultX cache=new MobileCacheResultX { MobileCache=new MobileCacheX { DateTimeServerOnInit=DateTime.Now,TimeRefreshed=DateTime.Now,
				ListAvailableClinicNums=new List<long>() { 0 },SignalIntervalSeconds=7,SignalRestartHours=12,IsErxEnabled=true,AppointmentTimeIncrement=10,IsCurUserEmployee=request.UserNum==1,
				UserCur=request.UserNum==1 ? new UserOdX { UserNum=1,UserName=UserName,EmployeeNum=1 } : null } };
			CachePerioLimits(cache.MobileCache);
			foreach(IGrouping<SignalType,Tuple<SignalType,DateTime>> group in request.ListSignalTypes.GroupBy(x => x.Item1)) {
				DateTime dateSince=group.Min(x => x.Item2);
				List<Row> listRows=ListRows.FindAll(x => x.SignalType==group.Key);
				cache.ListSignalXs.Add(new SignalX { SignalType=group.Key,TimeRefreshed=DateTime.Now,ListPrimaryKeys=listRows.Select(x => x.PrimaryKey).ToList(),
					ListTags=listRows.Where(x => x.DateTChanged>dateSince).Select(x => x.XamModel).ToList() });
			}
			return cache;
		}
	}
}
