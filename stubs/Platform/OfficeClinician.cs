// Stand-in for the office's side of a clinician's sign-in on a device, a part of the office's web service (OfficeStandIn.cs): the office's
// user signs in with their password, sets the PIN that unlocks the device (its hash kept by the office), and is recorded as the device's user.
using System;
using System.Collections.Generic;
using RenneRen;

namespace Platform {
	public partial class OfficeServer {
		///<summary>The hash of the office user's clinical PIN (none until set) and the minutes that an entered PIN keeps the device unlocked.</summary>
		public string UserPinHash;
		public int UserPinMinutes=15;
		///<summary>The patient that each device shows (its staff chose), by the device's number.</summary>
		public readonly Dictionary<long,long> DictDevicePatNums=new Dictionary<long,long>();

		///<summary>Answers the clinician's sign-in calls (false for another method): the user, or none for a wrong user name or password.</summary>
		private bool AnswerClinician(string method,List<string> listParams,out object result) {
			T Param<T>(int index) => XamConvert.DeserializeObject<T>(listParams[index]);
			result=null;
			switch(method) {
				case "GetUserOdXValidateUserForCheckin_22_3_1"://userName,password
				case "SetUserOdXClinicalPIN_22_3_1"://userName,password,hashed PIN
					if(!IsUser(Param<string>(0),Param<string>(1))) {
						return true;
					}
					if(listParams.Count>2) {
						UserPinHash=Param<string>(2);
					}
					goto case "GetUserOdX_22_3_1";
				case "GetUserOdX_22_3_1"://userNum
					result=new UserOdX { UserNum=1,UserName=UserName,Pin=UserPinHash,ExpirationFreq=UserPinMinutes,ListAvailableClinics=new List<long>() };
					return true;
				case "SetUserLoggedIn_22_3_1"://deviceID,userNum
					return true;
				case "SetPatientFromDevice_19_4_1"://mobileAppDeviceNum,patNum
				case "ClearPatientFromDevice_19_2_1"://mobileAppDeviceNum
					DictDevicePatNums[Param<long>(0)]=listParams.Count>1 ? Param<long>(1) : 0;
					return true;
				case "GetPatient_21_4_1"://patNum
					result=ListPatients.Find(x => x.PatNum==Param<long>(0));
					return true;
				case "GetProviderDashboard_22_4_1"://provNum,date,clinicNum: the user is no provider, so nothing is scheduled or produced
					result=new ProviderDashboardDataX { DateTimeLastUpdated=DateTime.Now };
					return true;
			}
			return false;
		}
	}
}
