/*
 * Loads the XAML page, binds a fresh SmsComposeNewVM, and focuses _entry whenever the page
 * appears.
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
			this.BindingContext = new SmsComposeNewVM();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Runs on every appearance, not only the first.
			_entry.Focus();
		}
	}
}
