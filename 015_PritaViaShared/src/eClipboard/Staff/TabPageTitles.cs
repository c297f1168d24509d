/*
 * Tab titles; only MoreOptions carries a Description, reading "More Options".
 */
using System.ComponentModel;

namespace PritaVia.Shared.eClipboard.Staff {
	public enum TabPageTitles {
		Appts,
		Messages,
		Patients,
		[Description("More Options")]
		MoreOptions,
	}
}
