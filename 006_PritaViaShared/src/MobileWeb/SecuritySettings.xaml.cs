/*
 * Code-behind for a view whose XAML is compiled at build time.
 */
namespace PritaVia.Shared.MobileWeb {
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SecuritySettings : PritaVia.Base.ContentViewBase {
        public SecuritySettings() {
            // Builds the controls declared in the XAML.
            this.InitializeComponent();
        }
    }
}
