using System.Collections.Generic;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Patient {
	///<summary>What the demo check-in's pieces read and no part holds: the patient's cards once listed (so that a deleted card stays
	///deleted), and the demo treatment plan PDFs, the older demo's.</summary>
	public partial class CheckinStartDemo {
		private List<XChargeCreditCardX> _listCreditCards;
		private const string _base64TP=Checkin.CheckinStartDemo._base64TP;
		private const string _base64TP2=Checkin.CheckinStartDemo._base64TP2;
	}
}
