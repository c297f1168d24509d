/*
 * Binds the page to a new SmsComposeNewVM when constructed and moves input focus to _entry each
 * time it appears.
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
            // Placed in OnAppearing, so focus is requested on every appearance, not only the
            // first.
            _entry.Focus();
        }
    }
}
