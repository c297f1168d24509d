/*
 * Xamarin.Forms page code-behind that binds a fresh SmsComposeNewVM and focuses _entry each time
 * the page appears.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Pages;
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

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Focus is requested on every appearance, not only the first.
			_entry.Focus();
		}
	}
}
