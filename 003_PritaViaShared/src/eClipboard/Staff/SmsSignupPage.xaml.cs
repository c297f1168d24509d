/*
 * Page whose code-behind only builds its XAML layout and sets no binding context of its own.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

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
