/*
 * Code-behind for an SMS compose page: loads its XAML, binds a new SmsComposeNewVM, and moves
 * keyboard focus to the _entry field whenever it appears.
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
            // Each page instance gets its own view model, so no composed state carries over
            // between pages.
            BindingContext = new SmsComposeNewVM();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _entry.Focus();
        }
    }
}
