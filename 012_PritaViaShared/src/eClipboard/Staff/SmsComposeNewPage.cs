/*
 * Xamarin.Forms page that binds a new SmsComposeNewVM and gives _entry keyboard focus whenever the
 * page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using PritaVia.Base;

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
            // Focusing here rather than in the constructor refocuses _entry each time the page
            // reappears.
            _entry.Focus();
        }
    }
}
