/*
 * Holds one ApptViewItemX in a settable property, with no other logic.
 */
using RenneRen;
namespace PritaVia.Shared.eClipboard.Staff {
	public class ApptViewItemVM {
		public ApptViewItemX ApptViewItem { get; set; }
	}
}
