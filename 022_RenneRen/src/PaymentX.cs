/*
 * Holds one payment's number, payor name, date, amount, method and pending flag.
 */
using System;

namespace RenneRen {
	public class PaymentX : XamModel {
		public long PayNum { get; set; }
		public string PatNamePayor { get; set; }
		public DateTime PayDate { get; set; }
		public double PayAmt { get; set; }
		public string PayMethod { get; set; }
		public bool IsPending { get; set; }
	}
}
