/*
 * XAML-backed view, compiled at build time, adding no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TreatmentPlanView : PritaVia.Base.ContentViewBase
	{
		public TreatmentPlanView()
		{
			// Builds the controls declared in the paired XAML; without this call the view stays
			// empty.
			InitializeComponent();
		}
	}
}
