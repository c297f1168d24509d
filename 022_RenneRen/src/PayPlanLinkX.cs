using System;

namespace RenneRen {
	public class PayPlanLinkX : XamModel {
		public long PayPlanLinkNum { get; set; }
		public long PayPlanNum { get; set; }///<summary>Enum:PayPlanLinkType - what this links to</summary>
		public PayPlanLinkTypeX LinkType { get; set; }///<summary>Links to different types of tables based on the LinkType.</summary>
		/// <summary>
		/// Which table this number points into depends on LinkType. The same value means different
		/// rows under different types.
		/// </summary>
		public long FKey { get; set; }
		public double AmountOverride { get; set; }
		public DateTime SecDateTEntry { get; set; }
	}
}
