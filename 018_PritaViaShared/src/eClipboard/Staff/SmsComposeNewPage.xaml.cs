/*
 * Code-behind for a page that gives itself a new SmsComposeNewVM as binding context and focuses
 * _entry each time it appears.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsComposeNewPage : PageBase
    {
        public SmsComposeNewPage()
        {
            InitializeComponent();
            BindingContext = new SmsComposeNewVM();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to this page also refocuses the entry.
            _entry.Focus();
        }
    }
}
