using Xamarin.Forms;
using PritaVia.Base;
using Xamarin.Forms.Xaml;

using FFImageLoading.Forms;
using FFImageLoading.Transformations;

using PritaVia.Shared;
using RenneRen;

#if XamarinSDK
using SkiaSharp;
#endif



namespace PritaVia.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)
    , System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0052:Remove unread private members", Justification = "Analyzer error")]
    public partial class TwoFactorAuthPage : PageBase
    {
        public TwoFactorAuthPage(TwoFactorAuthVM vm) : base()
        {
            InitializeComponent();
            BindingContext = vm;
            Injection.Resolve<IEServiceLogger>().LogPageLoading(RenneRen.EServiceLogEnumX.eServiceAction.J2FAdeliverRecoveryCodePageOpen, vm.CheckinInfo.Patient.PatNum);
        }
    }
}
