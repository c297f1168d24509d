/*
 * Code-behind for a staff SMS signup page whose constructor only loads its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsSignupPage : PritaVia.Base.PageBase
	{
		public SmsSignupPage ()
		{
			InitializeComponent ();
		}
	}
}
