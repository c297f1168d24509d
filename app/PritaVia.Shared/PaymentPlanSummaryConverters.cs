using System;
using System.Globalization;
using PritaVia.Base;
using RenneRen;
using RenneRen.Extensions;

namespace PritaVia.Shared {
	///<summary>A payment plan's payment info as the plan summary shows it: how often it charges and the amount of each payment, e.g. "Monthly: $50.00".</summary>
	public class PaymentTypeConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			if(!(value is PaymentPlanX paymentPlan)) {
				return "";
			}
			return paymentPlan.ChargeFrequency.GetDescription()+": "+paymentPlan.PayAmt.ToString("C",culture);
		}
	}

	///<summary>The insurance that a payment plan is paid by, as the plan summary shows it: a plan tied to an insurance plan (PlanNum) pays the
	///claims of that insurance, any other is the patient's.</summary>
	public class PriClaimInsuranceTypeConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			if(!(value is PaymentPlanX paymentPlan)) {
				return "";
			}
			return paymentPlan.PlanNum==0 ? "None" : "Insurance";
		}
	}
}
