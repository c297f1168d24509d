/*
 * Compose page that binds a new SmsComposeNewVM and focuses _entry whenever the page appears.
 */
using PritaVia.Base;
using PritaVia.Base.Helpers;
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

            // Runs on every appearance, so returning to this page focuses _entry again.
            _entry.Focus();
        }

    }
}
