/*
 * Builds the BYOD code-validation page from XAML, binds a ByodValidationVM holding the patient,
 * expected code and device, then logs the page load.
 */
using PritaVia.Base;
using Plugin.Media.Abstractions;
using RenneRen;
using EServiceLogEnumX = RenneRen.EServiceLogEnumX;
using Xamarin.Essentials;
using Xamarin;
using Xamarin.Forms.Xaml;
using System.Xml.Serialization;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ByodValidationPage : PageBase
    {
        public ByodValidationPage(long patNum, string authCode, long mobileAppDeviceNum)
        {
            this.InitializeComponent();
            this.BindingContext = new ByodValidationVM(patNum, authCode, mobileAppDeviceNum);
            // The load log entry is written after the binding context is set and is tagged with
            // the patient number.
            Injection.Resolve<IEServiceLogger>().LogPageLoading(EServiceLogEnumX.eServiceAction.ByodValidationPageLoad, patNum);
        }
    }
}
