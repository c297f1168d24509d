/*
 * Code-behind for a XAML view that is compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation ( XamlCompilationOptions.Compile )]
	public partial class ReportPage : ContentViewBase {
		/// <summary>
		/// InitializeComponent builds the controls declared in the XAML; without it the view stays
		/// empty.
		/// </summary>
		public ReportPage () { InitializeComponent (); }
	}
}
