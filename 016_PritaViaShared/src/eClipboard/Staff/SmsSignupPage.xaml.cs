/*
 * A page that only loads its XAML layout; it sets no binding context or behaviour in code.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsSignupPage : PageBase {
		public SmsSignupPage() {
			InitializeComponent();
		}
	}
}
