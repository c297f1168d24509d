using System.CodeDom.Compiler;
using PritaVia.Base.Classes;
using PritaVia.Base.CustomControls;
using PritaVia.Base.Helpers;
using PritaVia.Base.LocalProcedure;
using PritaVia.Base.Methods;
using PritaVia.Base.Models;
using PritaVia.Shared.Resources.Localization;
using PritaVia.Shared.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    public partial class PatientPaymentPage : global::PritaVia.Base.PageBase
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::PritaVia.Base.PageBase _patientPaymentPage;

        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::PritaVia.Shared.Pages.Common.PatientPaymentPage));
            _patientPaymentPage = this.FindByName<global::PritaVia.Base.PageBase>("_patientPaymentPage");
        }
    }
}
