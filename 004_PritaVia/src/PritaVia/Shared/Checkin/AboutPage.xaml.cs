/*
 * An About page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Checkin {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : PritaVia.Base.PageBase {
        
        public AboutPage() {
            // Loads the XAML-declared controls, so it must run before they are used.
            InitializeComponent();
        }
    }
}
