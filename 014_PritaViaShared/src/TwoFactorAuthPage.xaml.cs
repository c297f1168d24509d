/*
 * Builds a XAML-compiled page from its markup and binds it to the given two-factor view model.
 */
using PritaVia.Shared;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared {
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class TwoFactorAuthPage : PritaVia.Base.PageBase {
        public TwoFactorAuthPage(TwoFactorAuthVM vm) { 
            InitializeComponent();
            // Bindings in this page's XAML resolve against the supplied view model.
            BindingContext = vm;
        }
    }
}
