/*
 * Code-behind for an SMS compose page that loads its XAML, binds a new compose view model, and
 * focuses the entry each time the page appears.
 */
using PritaVia.Shared.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsComposeNewPage : PritaVia.Base.PageBase
    {
        public SmsComposeNewPage()
        {
            InitializeComponent();
            BindingContext = new SmsComposeNewVM();
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            // Focusing here rather than in the constructor runs on every appearance, so returning
            // to the page puts the cursor back in the entry.
            _entry.Focus();
        }
    }
}
