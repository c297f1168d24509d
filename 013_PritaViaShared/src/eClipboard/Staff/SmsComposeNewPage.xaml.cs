/*
 * Builds the page from its compiled XAML, binds it to a new SmsComposeNewVM, and moves keyboard
 * focus to _entry each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsComposeNewPage : PritaVia.Base.PageBase
    {
        public SmsComposeNewPage()
        {
            InitializeComponent();
            // Each page instance gets its own view model, so state is not shared between pages.
            BindingContext = new SmsComposeNewVM();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _entry.Focus();
        }
    }
}
