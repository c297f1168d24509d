using System;
using System.Collections.Generic;

namespace RenneRen {
	///<summary>What the dynamic payment plan pages load for a patient from the server: the plans, the selected plan's terms, charges, links and production, and the production that the staff asked to attach or remove before saving.</summary>
	public class DynamicPaymentPlanModuleDataX : XamModel {
		public List<PaymentPlanX> ListPaymentPlans { get; set; } = new List<PaymentPlanX>();
		public PaymentPlanX PaymentPlanXSelected { get; set; }
		public PaymentPlanTermsX PaymentPlanTerms { get; set; }
		///<summary>FK to definition.DefNum, the selected plan's category.</summary>
		public long DefNumPlanCategory { get; set; }
		///<summary>Charges already saved for the plan.</summary>
		public List<PayPlanChargeX> ListPayPlanChargesDB { get; set; } = new List<PayPlanChargeX>();
		///<summary>Saved charges and the ones still to come (PayPlanChargeNum 0).</summary>
		public List<PayPlanChargeX> ListPayPlanChargesExpected { get; set; } = new List<PayPlanChargeX>();
		public List<PayPlanLinkX> ListPayPlanLinks { get; set; } = new List<PayPlanLinkX>();
		public List<PayPlanProductionEntryX> ListPayPlanProductionEntries { get; set; } = new List<PayPlanProductionEntryX>();
		public List<PaySplitX> ListPaySplits { get; set; } = new List<PaySplitX>();
		///<summary>Splits paid on the plan's charges; production with payments on it can't be removed.</summary>
		public List<PaySplitX> ListPaySplitsForCharges { get; set; } = new List<PaySplitX>();
		///<summary>The patient's production that no plan holds yet.</summary>
		public List<AccountEntryX> ListUnattachedProduction { get; set; } = new List<AccountEntryX>();
		///<summary>Production to attach when the plan is saved.</summary>
		public List<AccountEntryX> ListAttachedProductionRequest { get; set; } = new List<AccountEntryX>();
		///<summary>Production to remove when the plan is saved.</summary>
		public List<PayPlanProductionEntryX> ListRemovedProductionRequest { get; set; } = new List<PayPlanProductionEntryX>();
		public bool IsTransworldEnabled { get; set; }
		public bool IsGuarInCollections { get; set; }
		///<summary>The billing type that the guarantor gets when a plan suspends collection with Transworld.</summary>
		public string TransworldBillingType { get; set; }
		public string TransworldSuspensionMsg { get; set; }
	}

	///<summary>The terms that the staff edit for a dynamic payment plan.</summary>
	public class PaymentPlanTermsX : XamModel {
		public long GuarantorNum { get; set; }
		public string GuarantorName { get; set; }
		///<summary>Annual percentage rate, e.g. 15.2 for 15.2%.</summary>
		public double APR { get; set; }
		public double PrincipalAmount { get; set; }
		public double DownPayment { get; set; }
		public decimal PeriodPayment { get; set; }
		public PayPlanFrequencyX Frequency { get; set; }
		public DynamicPayPlanTPOptionsX DynamicPayPlanTPOption { get; set; }
		public DateTime DateInterestStart { get; set; }
		public bool IsLocking { get; set; }
	}

	///<summary>One charge of a payment plan; PayPlanChargeNum is 0 for a charge still to come.</summary>
	public class PayPlanChargeX : XamModel {
		public long PayPlanChargeNum { get; set; }
		public DateTime ChargeDate { get; set; }
		public double Principal { get; set; }
		public double Interest { get; set; }
		public double Payment { get; set; }
		public double Balance { get; set; }
		public string ChargeDateDisplayString => ChargeDate.ToShortDateString();
		///<summary>What the charge asks for: principal plus interest.</summary>
		public string DueDisplayString => (Principal+Interest).ToString("C");
		///<summary>What is still owed on the charge: what it asks for less what was paid.</summary>
		public double AmtRemaining => Principal+Interest-Payment;
	}

	///<summary>What a production entry points to.</summary>
	public enum ProductionTypeX {
		None,
		Procedure,
		Adjustment,
	}

	///<summary>A piece of production (a procedure or an adjustment) as a payment plan shows it. AccountEntryX is set while it is only requested, not yet saved.</summary>
	public class PayPlanProductionEntryX : XamModel {
		public long PriKey { get; set; }
		public ProductionTypeX PriKeyType { get; set; }
		public PayPlanLinkTypeX LinkType { get; set; }
		public AccountEntryX AccountEntryX { get; set; }
		public DateTime CreditDate { get; set; }
		public DateTime ProductionDate { get; set; }
		public string ClinicDescription { get; set; }
		public string Description { get; set; }
		///<summary>"Completed" for completed production, else treatment planned.</summary>
		public string ProductionStatus { get; set; }
		public decimal AmountOriginal { get; set; }
		///<summary>0 means the original amount is used.</summary>
		public decimal AmountOverride { get; set; }
		public decimal AmountRemaining { get; set; }
	}

	///<summary>A patient's production that can be attached to a payment plan.</summary>
	public class AccountEntryX : XamModel {
		public long PriKey { get; set; }
		public ProductionTypeX PriKeyType { get; set; }
		public double AmtOverride { get; set; }
		public DateTime Date { get; set; }
		public string Description { get; set; }
		///<summary>"Completed" for completed production, else treatment planned.</summary>
		public string ProductionStatus { get; set; }
		public decimal AmountOriginal { get; set; }

		///<summary>The entry as the plan shows it, still marked as only requested.</summary>
		public PayPlanProductionEntryX ToProductionEntry() {
			return new PayPlanProductionEntryX { PriKey=PriKey,PriKeyType=PriKeyType,AmountOverride=(decimal)AmtOverride,AccountEntryX=this,ProductionDate=Date,
				Description=Description,ProductionStatus=ProductionStatus,AmountOriginal=AmountOriginal,AmountRemaining=AmountOriginal };
		}
	}
}
