/*
 * Login page that takes its view model through the constructor, binds to it, and passes its
 * Navigation to NavigationManager.Inst.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace Start.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : PageBase
    {
        public LoginPage(LoginVM loginVM)
        {

            InitializeComponent();

            BindingContext = loginVM;
            // Runs each time a LoginPage is built, so the latest page's Navigation is the one
            // handed over.
            NavigationManager.Inst.SetNavigation(Navigation);

        }
    }
}
