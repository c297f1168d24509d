using Newtonsoft.Json;
using System;

namespace RenneRen {
	/// <summary>
	/// Payment plan shared by the app and the server. IsNew and LocalPath are app-side state. The
	/// fields after the database group are for display: values the class itself does not compute,
	/// plus text built from stored values.
	/// </summary>
	public class PaymentPlanX : XamModel {
		//ODX specific properties
		public bool IsNew { get; set; }

		///<summary>The local path to save a copy of the client signature to.</summary>
		public string LocalPath { get; set; }

		//database properties
		public long PayPlanNum { get; set; }
		public long PatNum { get; set; }///<summary>FK to patient.PatNum</summary>
		public DateTime PlanDate { get; set; }
		public long Guarantor { get; set; }///<summary>FK to patient.PatNum</summary>
		public DateTime PayPlanDate { get; set; }///<summary>Annual percentage rate.</summary>
		/// <summary>
		/// Held as a percent, not a fraction. APRString shows 7.5 as "7.50%".
		/// </summary>
		public double APR { get; set; }
		public string Note { get; set; }
		public long PlanNum { get; set; }///<summary>FK to insplan.PlanNum.</summary>
		public double CompletedAmt { get; set; }///<summary>FK to inssub.InsSubNum.</summary>
		public long InsSubNum { get; set; }///<summary>Total number of payments to be paid.</summary>
		public int NumberOfPayments { get; set; }
		public double PayAmt { get; set; }
		public double DownPayment { get; set; }///<summary>True if completed or terminated</summary>
		public bool IsClosed { get; set; }
		public bool SigIsTopaz { get; set; }///<summary>FK to definition.DefNum, for payplan category.</summary>
		public long PlanCategory { get; set; }
		public bool IsDynamic { get; set; }
		public PayPlanFrequencyX ChargeFrequency { get; set; }
		public DateTime DatePayPlanStart { get; set; }
		public bool IsLocked { get; set; }
		public DateTime DateInterestStart { get; set; }
		public DynamicPayPlanTPOptionsX DynamicPayPlanTPOption { get; set; }
		public long MobileAppDeviceNum { get; set; }
		public string SecurityHash { get; set; }
		public double PrincipalPaid { get; set; }

		/// <summary>
		/// True only when SignaturePat has at least one character. A signature of only spaces still
		/// counts as signed.
		/// </summary>
		public bool IsSigned => SignaturePat != null && SignaturePat != "";
		//helper properties

		///<summary>For display purporses only. Not stored in the database.</summary>
		public string Heading { get; set; }

		///<summary>For display purposes only: the name of the plan's provider, which the plan list shows.</summary>
		public string ProvName { get; set; }

		public Object Tag { get; set; }

		///<summary>The client signature</summary>
		public string SignaturePat { get; set; }

		public bool IsTSIEnabled { get; set; }

		///<summary>A string representation of DynamicPayPlanTPOption, used for displaying to the users</summary>
		public string DynamicPayPlanTPOptionString { get { return DynamicPayPlanTPOption.ToString(); } }
		///<summary>A string representation of ChargeFrequency, used for displaying to the users</summary>
		public string PayPlanFrequencyString { get { return ChargeFrequency.ToString(); } }

		///<summary>A string representation of APR</summary>
		public string APRString { get { return APR.ToString("0.00") + "%"; } }

		///<summary>The total principal on the payment plan.</summary>
		public double TotalPrincipal { get; set; }

		///<summary>The total paid.</summary>
		public double TotalPaid { get; set; }

		///<summary>The total balance, principal - payments.</summary>
		public double Balance { get; set; }

		public double Due { get; set; }

		///<summary>The name of the person designated as the guarantor for the payment plan.</summary>
		public string GuarantorName { get; set; }
		public int ChargesRemaining { get; set; }
	}
}
