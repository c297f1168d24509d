/*
 * Code-behind for a compiled XAML view derived from ContentViewBase; its constructor only loads
 * the markup.
 */
using FFImageLoading;
using FFImageLoading.Svg.Forms;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPlanList : PritaVia.Base.ContentViewBase
    {
        public PaymentPlanList()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
