/*
 * Code-behind for a compiled XAML menu page that builds its controls, then binds them to a fresh
 * MenuVM.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using PritaVia.Base;
using xCode = CodeBase;

namespace PritaVia.Shared.MobileWeb
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : PageBase
    {
        public MenuPage()
        {
            InitializeComponent();
            // Each page instance gets its own view model, so the XAML bindings resolve against it
            // once the controls exist.
            BindingContext = new MenuVM();
        }
    }
}
