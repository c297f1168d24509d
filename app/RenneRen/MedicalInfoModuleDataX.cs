using System.Collections.Generic;

namespace RenneRen {
	///<summary>What the medical info page loads for a patient from the server and saves back: problems, medications, allergies, the patient note as loaded (PatientNoteOld) and as edited, and the user's permissions.</summary>
	public class MedicalInfoModuleDataX : XamModel {
		public List<DiseaseX> ListDiseaseXs { get; set; } = new List<DiseaseX>();
		public List<MedicationPatX> ListMedicationPatXs { get; set; } = new List<MedicationPatX>();
		public List<AllergyX> ListAllergyXs { get; set; } = new List<AllergyX>();
		public PatientNoteX PatientNote { get; set; }
		public PatientNoteX PatientNoteOld { get; set; }
		///<summary>True once a problem, medication or allergy was changed on the page.</summary>
		public bool IsMedicalInfoChanged { get; set; }
		public Dictionary<PermissionsX,PermissionX> DictMedicalChartPermissions { get; set; } = new Dictionary<PermissionsX,PermissionX>();
	}

	public enum PermissionsX {
		ChartModule,
	}

	///<summary>Whether the user holds a permission.</summary>
	public class PermissionX : XamModel {
		public bool IsAuthorized { get; set; }
	}

	public enum ProblemStatusX {
		Active,
		Resolved,
		Inactive,
		Chronic,
	}

	///<summary>A patient's problem.</summary>
	public class DiseaseX : XamModel {
		public string DiseaseName { get; set; }
		public string PatNote { get; set; }
		public ProblemStatusX ProbStatus { get; set; }
	}

	///<summary>A medication of a patient; discontinued ones are not active.</summary>
	public class MedicationPatX : XamModel {
		public string MedName { get; set; }
		public string PatNote { get; set; }
		public bool IsActive { get; set; }
	}

	///<summary>The notes kept on a patient: family financial, appointment phone, medical, service, medical comp, treatment, the emergency contact, and the other values that the medical info page saves with them.</summary>
	public class PatientNoteX : XamModel {
		public long PatNum { get; set; }
		public string FamFinancial { get; set; }
		public string ApptPhone { get; set; }
		public string Medical { get; set; }
		public string Service { get; set; }
		public string MedicalComp { get; set; }
		public string Treatment { get; set; }
		public string ICEName { get; set; }
		public string ICEPhone { get; set; }
		public string MedUrgNote { get; set; }
		public bool Premed { get; set; }
		public int Pronoun { get; set; }
		public int Consent { get; set; }
		public int OrthoMonthsTreatOverride { get; set; }
		public long UserNumOrthoLocked { get; set; }
	}

	///<summary>A medication of the office's list.</summary>
	public class MedicationX : XamModel {
	}

	///<summary>A patient's vital signs.</summary>
	public class VitalsignX : XamModel {
	}

	///<summary>A problem definition.</summary>
	public class DiseaseDefX : XamModel {
	}

	///<summary>An allergy definition.</summary>
	public class AllergyDefX : XamModel {
	}

	///<summary>A SNOMED CT code found by a search.</summary>
	public class SnomedX : XamModel {
		public long SnomedNum { get; set; }
		public string SnomedCode { get; set; }
		public string Description { get; set; }
	}

	///<summary>An RxNorm code found by a search.</summary>
	public class RxNormX : XamModel {
		public long RxNormNum { get; set; }
		public string RxCui { get; set; }
		public string MmslCode { get; set; }
		public string Description { get; set; }
	}

	///<summary>An ICD-10 code found by a search; IsCode is "1" for a billable code, "0" for a heading.</summary>
	public class Icd10X : XamModel {
		public long Icd10Num { get; set; }
		public string Icd10Code { get; set; }
		public string Description { get; set; }
		public string IsCode { get; set; }
	}
}
