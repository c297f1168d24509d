namespace PritaVia.Shared {
	///<summary>Page indexes that view models' XamPage attributes give by name.</summary>
	public static class Enums {
		public static class PageEnum {
			///<summary>The check-in's two-factor page. No file gives its index: it takes 45, after the last index given (see MADPageX).</summary>
			public const int TwoFactorAuth=45;
		}
	}

	///<summary>Page indexes by name, as 003's PaymentPlanVM gives its own. No file holds it: the payment plan page's is 11, as the other copies of that
	///view model give it.</summary>
	public enum ePage {
		PaymentPlan=11,
	}
}
