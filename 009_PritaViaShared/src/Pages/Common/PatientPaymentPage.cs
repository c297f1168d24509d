/*
 * Loads this page's XAML layout at runtime and stores the element named _patientPaymentPage in a
 * field for the page's code to use.
 */
#pragma warning disable CS1591
#pragma warning disable CS0109

namespace PritaVia.Shared.Pages.Common {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Pages\\Common\\PatientPayment\\PatientPaymentPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : global::PritaVia.Base.PageBase {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::PritaVia.Base.PageBase _patientPaymentPage;
        
        private void __InitComponentRuntime() {
            // Loading must come first, because the lookup below only finds elements this load
            // created.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(PatientPaymentPage));
            // The string must match the element's x:Name in the XAML.
            this._patientPaymentPage = this.FindByName<global::PritaVia.Base.PageBase>("_patientPaymentPage");
        }
    }
}
