// Stand-in for the office's medical info of its patients, a part of the office's web service (OfficeStandIn.cs): each patient's problems,
// medications, allergies and notes as the office last saved them (none for a new patient), which its user may edit, as the medical info
// page's calls (MedicalInfoModuleDataXs) ask.
using System.Collections.Generic;
using RenneRen;

namespace Platform {
	public partial class OfficeServer {
		///<summary>Each patient's medical info as the office last saved it.</summary>
		public readonly Dictionary<long,MedicalInfoModuleDataX> DictMedicalInfos=new Dictionary<long,MedicalInfoModuleDataX>();
		///<summary>The office's user holds the chart module's permission: else medical info is read-only.</summary>
		public bool IsUserChartAuthorized=true;

		///<summary>The office charts a problem, a medication and an allergy (active ones) for the patient.</summary>
		public void ChartMedical(long patNum,string problem,string medication,string allergy) {
			lock(this) {
				if(!DictMedicalInfos.TryGetValue(patNum,out MedicalInfoModuleDataX info)) {
					DictMedicalInfos[patNum]=info=new MedicalInfoModuleDataX { PatientNote=new PatientNoteX { PatNum=patNum } };
				}
				info.ListDiseaseXs.Add(new DiseaseX { DiseaseName=problem,ProbStatus=ProblemStatusX.Active });
				info.ListMedicationPatXs.Add(new MedicationPatX { MedName=medication,IsActive=true });
				info.ListAllergyXs.Add(new AllergyX { AllergyNum=info.ListAllergyXs.Count+1,AllergyDefDescription=allergy,IsActive=true });
			}
		}

		///<summary>Answers the medical info page's calls (false for another method).</summary>
		private bool AnswerMedicalInfo(string method,List<string> listParams,out object result) {
			T Param<T>(int index) => XamConvert.DeserializeObject<T>(listParams[index]);
			result=null;
			switch(method) {
				case "GetMedicalInfoModuleData_22_4_1"://patNum,userNum,includeDiscontinuedMedPats,includeInactiveAllergies: the user may edit it (with the chart module's permission)
					DictMedicalInfos.TryGetValue(Param<long>(0),out MedicalInfoModuleDataX info);
					info=info??new MedicalInfoModuleDataX { PatientNote=new PatientNoteX { PatNum=Param<long>(0) } };
					result=new MedicalInfoModuleDataX { ListDiseaseXs=info.ListDiseaseXs,ListMedicationPatXs=info.ListMedicationPatXs.FindAll(x => x.IsActive || Param<bool>(2)),
						ListAllergyXs=info.ListAllergyXs.FindAll(x => x.IsActive || Param<bool>(3)),PatientNote=info.PatientNote,PatientNoteOld=info.PatientNote,
						DictMedicalChartPermissions={ [PermissionsX.ChartModule]=new PermissionX { IsAuthorized=IsUserChartAuthorized } } };
					return true;
				case "SaveMedicalInfoModuleData_22_4_1"://moduleData: kept as saved, and answered as the office now has it
					info=Param<MedicalInfoModuleDataX>(0);
					(info.PatientNoteOld,info.IsMedicalInfoChanged)=(info.PatientNote,false);
					result=DictMedicalInfos[info.PatientNote.PatNum]=info;
					return true;
			}
			return false;
		}
	}
}
