/*
 * Builds the page's compiled XAML controls, then binds them to the view model passed in.
 */
using PritaVia.Shared;

namespace PritaVia.Shared
{
    using PritaVia.Base;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TwoFactorAuthPage : PageBase
    {
        public TwoFactorAuthPage(TwoFactorAuthVM vm)
        {
            InitializeComponent();

            // Bindings declared in the XAML read their values from this view model.
            BindingContext = vm;
        }
    }
}
