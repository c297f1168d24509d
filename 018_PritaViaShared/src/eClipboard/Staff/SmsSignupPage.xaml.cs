/*
 * Code-behind for a page that only loads its XAML layout and sets no binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsSignupPage : PageBase
    {
        public SmsSignupPage()
        {
            InitializeComponent();
        }
    }


}
