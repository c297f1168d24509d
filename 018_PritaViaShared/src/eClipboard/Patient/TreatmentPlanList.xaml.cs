/*
 * Code-behind for a XAML-compiled Xamarin.Forms view that adds no behaviour beyond building its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WeldaNex;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TreatmentPlanList : PritaVia.Base.ContentViewBase
    {
        
        public TreatmentPlanList()
        {
            // Builds the controls declared in the paired XAML, so named elements are null until
            // this runs.
            InitializeComponent();
        }
    }
}
