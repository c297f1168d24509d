namespace PritaVia.Shared.Pages.Common {
	///<summary>What the payment page's pieces name and no part holds: the field that its row loader AccountRowTemplate (a piece of part 018, the compiled form of
	///014's row XAML) reads, the chain of parents that the template's creator hands it, nearest first, where its resource lookups search; and
	///the loader of the account rows that 014's page names, which hands AccountRowTemplate the page.</summary>
	public partial class PatientPaymentPage {
		private sealed partial class AccountRowTemplate {
			internal object[] parentValues;
		}

		///<summary>An account row (a GridRow): its header, and the statement or the payment's splits that it opens to, by AccountRowTemplate, whose converters and
		///row templates are the page's resources.</summary>
		private object LoadAccountGridRowTemplate() {
			return new AccountRowTemplate { parentValues=new object[] { this } }.LoadDataTemplate();
		}
	}
}
