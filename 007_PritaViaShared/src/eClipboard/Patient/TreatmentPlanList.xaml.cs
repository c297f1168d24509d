/*
 * Code-behind for a compiled-XAML view based on ContentViewBase that only loads its markup.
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
			// Builds the controls declared in the paired XAML; without this call the view stays
			// empty.
			InitializeComponent();
		}
	}
}
