using System.Drawing.Printing;
using PritaVia.Base;
using PritaVia.Shared.Resources;
using PritaVia.Shared.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xCodeBaseStandard.Extensions;
using Color = Xamarin.Forms.Color;

namespace PritaVia.Shared.Pages.Common {
    public partial class PatientPaymentPage : PageBase {


    }
}
