/*
 * Page that loads its XAML, binds a new SmsComposeNewVM and focuses the _entry control when shown.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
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
            // Runs on every appearance, not only at construction, so returning to the page focuses
            // the entry again.
            _entry.Focus();
        }
	}
}
