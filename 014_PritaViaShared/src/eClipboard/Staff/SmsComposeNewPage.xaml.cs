/*
 * Builds the XAML layout, binds a new SmsComposeNewVM, and puts keyboard focus on the _entry
 * control each time the page appears.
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
			InitializeComponent ();
            BindingContext = new SmsComposeNewVM();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // _entry is created by InitializeComponent in the constructor, so it is already set by
            // the time the page first appears.
            _entry.Focus();
        }
	}
}
