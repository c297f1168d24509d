/*
 * Code-behind for a view whose layout comes from build-time compiled XAML.
 */
namespace PritaVia.Shared.Pages.Common
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using PritaVia.Base;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReportPage : ContentViewBase
	{
		public ReportPage()
		{
			// Builds the XAML-defined elements for this view.
			InitializeComponent();
		}
	}
}
