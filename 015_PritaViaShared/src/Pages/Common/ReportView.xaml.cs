/*
 * Code-behind for a report view whose layout is compiled from its XAML at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.DataGrid;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation ( XamlCompilationOptions.Compile )]
	public partial class ReportPage:ContentViewBase {
		public ReportPage () {
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
