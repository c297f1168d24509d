// Stand-in for the office's patients as the staff app's patient view and edit page ask for them, a part of the office's web service
// (OfficeStandIn.cs): a patient's info (the patient, their appointments, their active allergies as charted, no prescriptions: the office
// keeps none), the patient's picture as filed among their documents, and the patient's phones and email as edited, which the office keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using RenneRen;

namespace Platform {
	public partial class OfficeServer {
		///<summary>Answers the patient view's and edit page's calls (false for another method).</summary>
		private bool AnswerPatients(string method,List<string> listParams,out object result) {
			T Param<T>(int index) => XamConvert.DeserializeObject<T>(listParams[index]);
			result=null;
			switch(method) {
				case "GetPatientInfoForPatNum_19_3_1"://patNum
					long patNum=Param<long>(0);
					DictMedicalInfos.TryGetValue(patNum,out MedicalInfoModuleDataX info);
					result=new PatientInfoX { Patient=ListPatients.Find(x => x.PatNum==patNum),ListAppointments=ListAppointments.FindAll(x => x.PatNum==patNum),
						ListAllergies=info?.ListAllergyXs.FindAll(x => x.IsActive)??new List<AllergyX>(),ListPrescriptions=new List<RxPatX>() };
					return true;
				case "GetPatientImage_19_3_1"://patNum,previous picture's name: the patient's picture (filed at check-in) with its file name, none without one
					var picture=ListDocuments.LastOrDefault(x => x.patNum==Param<long>(0) && x.doc.Description==PatientPictureDescription);
					result=picture.doc==null ? null : Tuple.Create(picture.bytes,picture.doc.FileName);
					return true;
				case "UpdatePatient_22_1_1"://patientUpdated,patientOld,userNum: the edit page's phones and email kept
					PatientX patientUpdated=Param<PatientX>(0);
					PatientX patient=ListPatients.Find(x => x.PatNum==patientUpdated.PatNum);
					(patient.HmPhone,patient.WkPhone,patient.WirelessPhone,patient.Email)=(patientUpdated.HmPhone,patientUpdated.WkPhone,patientUpdated.WirelessPhone,
						patientUpdated.Email);
					result=true;
					return true;
			}
			return false;
		}
	}
}
