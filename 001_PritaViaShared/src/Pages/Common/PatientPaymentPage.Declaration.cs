using PritaVia.Base;
using WeldaNex;
using Xamarin.Forms;
using SignaturePad.Forms;
using Xamarin.Essentials;
using PritaVia.Shared.Interfaces;

using D = WeldaNex;
using PritaVia.Shared.SharedUI.Widgets;
using static xCodeBaseStandard.Constants;
using Xamarin.Forms.Xaml;



namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class PatientPaymentPage : PageBase
    {
    }
}
