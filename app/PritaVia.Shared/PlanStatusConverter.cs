using System;
using System.Globalization;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared {
	///<summary>A payment plan's status as the plan summary shows it: closed (completed or terminated) or open.</summary>
	public class PlanStatusConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			if(!(value is PaymentPlanX paymentPlan)) {
				return "";
			}
			return paymentPlan.IsClosed ? "Closed" : "Open";
		}
	}
}
