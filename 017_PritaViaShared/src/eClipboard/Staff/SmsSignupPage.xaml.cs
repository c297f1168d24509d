/*
 * Page whose constructor only loads its compiled XAML layout and sets no binding context.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff{
  [XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SmsSignupPage: PageBase {
    public SmsSignupPage(){
			InitializeComponent();
		}
	}//SmsSignupPage
}
