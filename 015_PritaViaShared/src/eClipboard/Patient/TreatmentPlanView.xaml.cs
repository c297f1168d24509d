/*
 * Code-behind for a XAML view compiled at build time; it only loads its markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TreatmentPlanView : ContentViewBase
	{
		public TreatmentPlanView()
		{
			// Builds the view from its XAML; named elements are null before this call.
			InitializeComponent();
		}
	}
}
