using System.Collections.Generic;

namespace RenneRen {
	/// <summary>
	/// Edit screen state for one procedure. Most values are raw control text, so parsing falls to
	/// whoever reads them.
	/// </summary>
	public class ProcedureEditX {
		//Mirror of controls on FormProcEdit and FormProcEdit2
		public ProcedureX Procedure { get; set; }
		/// <summary>
		/// Any one of the four quadrant flags makes IsQuadrantSelected true.
		/// </summary>
		public bool RadioULChecked { get; set; }
		public bool RadioURChecked { get; set; }
		public bool RadioLLChecked { get; set; }
		public bool RadioLRChecked { get; set; }
		/// <summary>
		/// Typed as object, and HasOrthoProcLink only tests it for null.
		/// </summary>
		public object OrthoProcLink { get; set; }
		/// <summary>
		/// IsTextDrugNdcNotBlank compares only with "", so null counts as not blank.
		/// </summary>
		public string TextDrugNDCText { get; set; }
		/// <summary>
		/// IsTextDateOriginalProsthBlank is true only for "", not for null.
		/// </summary>
		public string TextDateOriginalProsthText { get; set; }
		public string TextDateText { get; set; }
		public string TextNotesText { get; set; }
		public string TextProcFeeText { get; set; }
		public string TextTimeStartText { get; set; }
		public string TextTimeEndText { get; set; }
		public string TextMedicalCodeText { get; set; }
		public string TextDrugQtyText { get; set; }
		public bool IsQuickAdd { get; set; }
		public bool CheckTypeCodeXChecked { get; set; }
		public int ListProsthSelectedIndex { get; set; }
		public int ComboDrugUnitSelectedIndex { get; set; }
		public string TextSurfacesText { get; set; }
		public string TextToothText { get; set; }
		public List<ClaimProcX> ListClaimProcs { get; set; }


		public bool CheckTypeCodeAChecked { get; set; }
		public bool CheckTypeCodeBChecked { get; set; }
		public bool CheckTypeCodeCChecked { get; set; }
		public bool CheckTypeCodeEChecked { get; set; }
		public bool CheckTypeCodeLChecked { get; set; }
		public bool CheckTypeCodeSChecked { get; set; }
		/// <summary>
		/// True when any type code other than X is checked. CheckTypeCodeXChecked does not count
		/// here.
		/// </summary>
		public bool IsCheckTypeCodeNonXChecked => CheckTypeCodeAChecked || CheckTypeCodeBChecked || CheckTypeCodeCChecked || CheckTypeCodeEChecked || CheckTypeCodeLChecked || CheckTypeCodeSChecked;

		public bool IsNew { get; set; }
		public long SelectedProvNum { get; set; }


		///<summary>ODX specific local variable.</summary>
		public bool IsSextantSelected { get; set; }
		///<summary>ODX specific local variable.</summary>
		public bool IsArchSelected { get; set; }
		///<summary>ODX specific local variable.  Valitidation to prevent blank signature on save</summary>
		public bool IsSigChangedAndNotBlank { get; set; }
		///<summary>ODX local var for use by the View.</summary>
		public int UnityQty { get; set; }
		///<summary>ODX local var for use by the View.</summary>
		public bool IsQuadrantSelected => RadioULChecked || RadioURChecked || RadioLLChecked || RadioLRChecked;
		///<summary>ODX local var for use by the View.</summary>
		public bool HasOrthoProcLink => OrthoProcLink != null;
		///<summary>ODX local var for use by the View.</summary>
		public bool IsTextDrugNdcNotBlank => TextDrugNDCText != "";
		///<summary>ODX local var for use by the View.</summary>
		public bool IsTextDateOriginalProsthBlank => TextDateOriginalProsthText == "";
	}
}
