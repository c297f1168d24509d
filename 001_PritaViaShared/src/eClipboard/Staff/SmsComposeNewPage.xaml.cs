/*
 * Xamarin.Forms page for composing a new SMS, bound to a fresh SmsComposeNewVM, which focuses
 * _entry whenever it appears.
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
            // This runs on every appearance, so returning to the page also puts focus back on
            // _entry.
            _entry.Focus();
        }
    }
}
