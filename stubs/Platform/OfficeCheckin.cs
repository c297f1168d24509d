// Stand-in for the office's eClipboard check-in, a part of the office's web service (OfficeStandIn.cs): the check-in form that the office has
// set up (a few fields), the patient's picture that it asks for and her active treatment plan to sign, as the demo's check-in gives them. A
// patient who checks in (at the kiosk after the two-factor code, MarkPatientInWaitingRoom; through a BYOD link, GetCheckinForPatientBYOD) is
// marked arrived and gets a sheet of the form, unless one is still to be filled; the submitted check-in (SubmitCheckinInformation) is kept: the
// filled sheet, the picture filed with her documents, the plan's signatures.
using System;
using System.Collections.Generic;
using System.Linq;
using RenneRen;

namespace Platform {
	public partial class OfficeServer {
		///<summary>The office's eClipboard setting: a patient who checks in takes their picture.</summary>
		public bool DoTakePicture=true;
		///<summary>The check-in form that the office has set up, with the fields that a patient's sheet of it starts with.</summary>
		public readonly (SheetDefX def,List<SheetFieldAbs> listFields) CheckinSheetDef=(new SheetDefX { SheetDefNum=2,Description="Patient Check-in" },
			new List<SheetFieldAbs> { new SheetFieldHeader { UiLabel="Patient Check-in" },new SheetFieldTextBox { UiLabel="Reason for visit",FieldName="misc" },
				new SheetFieldCheckBox { UiLabel="My medical history has not changed",FieldName="misc" },new SheetFieldSignatureBox { UiLabel="Please sign",IsRequired=true } });
		///<summary>The description under which a patient's picture taken at check-in is filed among their documents.</summary>
		public const string PatientPictureDescription="Patient picture";
		///<summary>The patients' check-in sheets, each as submitted (as made until then).</summary>
		public readonly List<(SheetX sheet,bool isSubmitted)> ListCheckinSheets=new List<(SheetX,bool)>();

		///<summary>Answers the check-in calls (false for another method).</summary>
		private bool AnswerCheckin(string method,List<string> listParams,out object result) {
			T Param<T>(int index) => XamConvert.DeserializeObject<T>(listParams[index]);
			result=null;
			switch(method) {
				case "MarkPatientInWaitingRoom_19_2_1"://aptNum,patNum,mobileAppDeviceNum,wasPatientPushed
					result=MarkInWaitingRoom(Param<long>(0),Param<long>(1));
					return true;
				case "GetCheckinForPatientBYOD_21_2_1"://patNum,mobileAppDeviceNum: the patient with their appointments of today and the office's providers
					//(whom the app links to them), checked in as at the kiosk
					long patNum=Param<long>(0);
					var checkin=new CheckinX { Patient=ListPatients.Find(x => x.PatNum==patNum),Appointments=ListAppointments.FindAll(x => x.PatNum==patNum
						&& x.AptDateTime.Date==DateTime.Today),Providers=ListRows.Select(x => x.XamModel).OfType<ProviderX>().ToList(),DoTakePicture=DoTakePicture,
						ListTreatmentPlans=CheckinTreatPlans(patNum) };
					checkin.Sheets=MarkInWaitingRoom(checkin.Appointments.FirstOrDefault()?.AptNum??0,patNum);
					result=checkin;
					return true;
				case "SubmitCheckinInformation_21_3_1"://patNum,listSheets,patientImage,listTreatPlans,listImageCaptures,listPayPlans (the office asks
					//for no other pictures and sends no payment plan to a check-in)
					patNum=Param<long>(0);
					foreach(SheetX sheet in Param<List<SheetX>>(1)) {
						int index=ListCheckinSheets.FindIndex(x => x.sheet.SheetNum==sheet.SheetNum && x.sheet.PatNum==patNum);
						if(index>=0) {
							ListCheckinSheets[index]=(sheet,true);
						}
					}
					byte[] picture=Param<byte[]>(2);
					if(picture!=null) {
						AddDocument(patNum,"PatientPicture.jpg",PatientPictureDescription,picture);
					}
					foreach(TreatmentPlanX planSigned in Param<List<TreatmentPlanX>>(3)) {
						TreatmentPlanX plan=ListTreatPlans.Find(x => x.TreatPlanNum==planSigned.TreatPlanNum && x.PatNum==patNum);
						(plan.SignaturePatient,plan.SignaturePractice)=(planSigned.SignaturePatient,planSigned.SignaturePractice);
					}
					return true;
			}
			return false;
		}

		///<summary>The plans that a patient signs at check-in: their active one.</summary>
		private List<TreatmentPlanX> CheckinTreatPlans(long patNum) {
			return ListTreatPlans.FindAll(x => x.PatNum==patNum && x.TPStatus==TreatPlanStatusX.Active);
		}

		///<summary>The office marks the patient's appointment arrived and answers their check-in sheets still to be filled: a new one of its form
		///when they have none.</summary>
		private List<SheetX> MarkInWaitingRoom(long aptNum,long patNum) {
			AppointmentX appointment=ListAppointments.Find(x => x.AptNum==aptNum && x.PatNum==patNum);
			if(appointment!=null) {
				appointment.ArrivedDateTime=DateTime.Now;
			}
			if(!ListCheckinSheets.Exists(x => x.sheet.PatNum==patNum && !x.isSubmitted)) {
				var sheet=new SheetX { SheetNum=ListCheckinSheets.Count+1,SheetDefNum=CheckinSheetDef.def.SheetDefNum,Description=CheckinSheetDef.def.Description,PatNum=patNum,
					ListSheetFields=XamConvert.DeserializeObject<List<SheetFieldAbs>>(XamConvert.SerializeObject(CheckinSheetDef.listFields)) };
				sheet.ListSheetFields.ForEach(x => x.SheetNum=sheet.SheetNum);
				ListCheckinSheets.Add((sheet,false));
			}
			return ListCheckinSheets.Where(x => x.sheet.PatNum==patNum && !x.isSubmitted).Select(x => x.sheet).ToList();
		}
	}
}
