/*
 * Names the staff tab titles; only MoreOptions carries a display Description.
 */
using System.ComponentModel;

namespace PritaVia.Shared.eClipboard.Staff
{
	public enum TabPageTitles
	{
		Appts,
		Messages,
		Patients,
		[Description("More Options")]
		MoreOptions
	}
}
