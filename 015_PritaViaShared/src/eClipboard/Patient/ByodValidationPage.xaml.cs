/*
 * Loads the compiled XAML page and binds it to a ByodValidationVM holding the patient number,
 * expected code and device number.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ByodValidationPage : PageBase
    {
        public ByodValidationPage(long patNum, string authCode, long mobileAppDeviceNum)
        {
            InitializeComponent();
            BindingContext = new ByodValidationVM(patNum, authCode, mobileAppDeviceNum);
        }
    }
}
