/*
 * Wraps an ApptViewX; ApptViewDesc gives its Description, or null when ApptView is unset.
 */
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	public class ApptViewVM {
		public ApptViewX ApptView { get; set; }

		public string ApptViewDesc => ApptView?.Description;
	}
}
