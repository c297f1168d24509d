/*
 * Wraps one `ApptViewX` and exposes its description, null when unset.
 */
using PritaVia.Base;
using RenneRen;


namespace PritaVia.Shared.eClipboard.Staff {
	public class ApptViewVM {

		public ApptViewX ApptView { get; set; }

		public string ApptViewDesc { get => ApptView?.Description; }

		public ApptViewVM() {
		}
	}
}
