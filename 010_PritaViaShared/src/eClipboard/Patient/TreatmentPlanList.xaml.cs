/*
 * Code-behind for a view whose layout and content come entirely from its XAML.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TreatmentPlanList : ContentViewBase
	{
		public TreatmentPlanList()
		{
			// Builds the XAML-declared controls; skipping it leaves the view empty.
			InitializeComponent();
		}
	}
}
