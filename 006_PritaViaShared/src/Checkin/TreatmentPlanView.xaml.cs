/*
 * Code-behind for a compiled XAML view that derives from ContentViewBase and loads its markup when
 * constructed.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TreatmentPlanView : ContentViewBase
    {
        public TreatmentPlanView()
        {
            // Named elements from the XAML stay null until this call runs.
            InitializeComponent();
		}
    }
}
