using System;

namespace RenneRen {
	/// <summary>
	/// Values gathered from the procedure edit screens to insert or update one procedure, and IsNew
	/// picks which. The original prosthesis date here is a DateTime rather than text, so the typed
	/// text must be parsed before this is built. The Canada lab fees stay as text.
	/// </summary>
	public class ProcedureSaveX {
		/// <summary>
		/// Contains all the basic procedure information from the ProcEdit1 screen
		/// </summary>
		public ProcedureX Procedure { get; set; }

		//ProcEditX1 Values
		/// <summary>
		/// From FormProcEdit ProcCodeChanged event
		/// </summary>
		public bool CheckTypeCodeAChecked { get; set; }
		/// <summary>
		/// From FormProcEdit ProcCodeChanged event
		/// </summary>
		public bool CheckTypeCodeBChecked { get; set; }
		/// <summary>
		/// From FormProcEdit ProcCodeChanged event
		/// </summary>
		public bool CheckTypeCodeCChecked { get; set; }
		/// <summary>
		/// From FormProcEdit ProcCodeChanged event
		/// </summary>
		public bool CheckTypeCodeEChecked { get; set; }
		/// <summary>
		/// From FormProcEdit ProcCodeChanged event
		/// </summary>
		public bool CheckTypeCodeLChecked { get; set; }
		/// <summary>
		/// From FormProcEdit ProcCodeChanged event
		/// </summary>
		public bool CheckTypeCodeSChecked { get; set; }
		/// <summary>
		/// From FormProcEdit ProcCodeChanged event
		/// </summary>
		public bool CheckTypeCodeXChecked { get; set; }
		/// <summary>
		/// From FormProcEdit Text Change Event
		/// </summary>
		public string TextCanadaLabFee1Text { get; set; }
		/// <summary>
		/// From FormProcEdit Text Change Event
		/// </summary>
		public string TextCanadaLabFee2Text { get; set; }


		//ProcEditX2 Values
		/// <summary>
		/// From FormProcEdit Text Change Event
		/// </summary>
		public string TextNote { get; set; }
		//ProcEditX3 (Other prothesis) Values
		/// <summary>
		/// From FormProcEdit Selected Index Change Event of list ListProsth
		/// </summary>
		public int ListProsthSelectedIndex { get; set; }
		/// <summary>
		/// From FormProcEdit Text Change Event
		/// </summary>
		public DateTime DateOriginalProsthText { get; set; }
		/// <summary>
		/// From FormProcEdit Check Changed Event
		/// </summary>
		public bool CheckIsDateProsthEstChecked { get; set; }


		//Dynamic Data
		/// <summary>
		/// True to insert a new procedure. False means to Update Existing Procedure.
		/// </summary>
		public bool IsNew { get; set; }
		public bool IsMandibular { get; set; }
		public string ProcTeethStr { get; set; }
		/// <summary>
		/// The ClinicNum of the clinic that has been selected. Set to 0 for No Clinic.
		/// </summary>
		public long SelectedClinicNum { get; set; }
		/// <summary>
		/// Returns whether or not the signature has been changed from ProcEdit 2
		/// </summary>
		public bool SignatureChanged { get; set; }
		/// <summary>
		/// Signature for the Procedure from ProcEdit 2
		/// </summary>
		public string Signature { get; set; }

	}
}
