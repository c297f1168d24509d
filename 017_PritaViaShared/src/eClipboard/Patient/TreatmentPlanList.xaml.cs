/*
 * Code-behind for a XAML view whose layout is compiled at build time and loaded on construction.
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
            // Builds the controls declared in the XAML; without this call the view stays empty.
            InitializeComponent ();
        }
    }
}
