/*
 * A Xamarin.Forms view defined entirely by its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TreatPlanModuleSummaryView : PritaVia.Base.ContentViewBase
	{
		public TreatPlanModuleSummaryView ()
		{
			// Without this call the XAML content is never built.
			InitializeComponent ();
		}
	}
}
