/*
 * Code-behind that builds a PopupPageBase page from its compiled XAML markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReportFilters : PopupPageBase
	{
		public ReportFilters()
		{
			// Creates the controls declared in the XAML, so it must run before they are used.
			InitializeComponent();
		}
	}
}
