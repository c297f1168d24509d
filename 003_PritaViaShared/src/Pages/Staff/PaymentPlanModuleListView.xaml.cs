/*
 * Code-behind for a compiled-XAML content view whose constructor only builds the elements declared
 * in its markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPlanModuleListView : ContentViewBase
    {
        public PaymentPlanModuleListView()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();

        }
    }
}
