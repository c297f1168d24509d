/*
 * Code-behind for the SMS signup page that only loads its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsSignupPage : Base.PageBase
	{
		public SmsSignupPage()
		{
			InitializeComponent();
		}
	}
}
