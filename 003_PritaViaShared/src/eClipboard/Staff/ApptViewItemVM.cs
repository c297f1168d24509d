/*
 * Wraps one `ApptViewItemX` in a settable property for binding.
 */
using PritaVia.Base;
using RenneRen;


namespace PritaVia.Shared.eClipboard.Staff {
	public class ApptViewItemVM {

		public ApptViewItemX ApptViewItem { get; set; }
		public ApptViewItemVM() {
		}
	}
}
