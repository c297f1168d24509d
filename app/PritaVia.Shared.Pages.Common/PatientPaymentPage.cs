namespace PritaVia.Shared.Pages.Common {
	///<summary>The field that the payment page's row loader pq (a piece of part 018) reads and that no part holds: the chain of parents
	///that the template's creator hands it, nearest first, where its resource lookups search.</summary>
	public partial class PatientPaymentPage {
		private sealed partial class pq {
			internal object[] parentValues;
		}
	}
}
