/*
 * Code-behind for a content view whose XAML is compiled at build time; its constructor just loads
 * that markup.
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
            // Builds the XAML-declared elements; fields for named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
