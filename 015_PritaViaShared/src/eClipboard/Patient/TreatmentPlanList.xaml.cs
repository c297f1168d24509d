/*
 * Code-behind whose constructor builds the XAML-defined content, which is compiled at build time.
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
            // Builds the XAML content; named elements are null until this call runs.
            InitializeComponent ();
        }
    }
}
