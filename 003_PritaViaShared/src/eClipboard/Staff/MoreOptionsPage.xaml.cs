/*
 * Code-behind for a XAML-compiled Xamarin.Forms page whose bindings resolve against a view model
 * it creates itself.
 */
using PritaVia.Base;
using CodeBase;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreOptionsPage : PageBase
    {
        public MoreOptionsPage()
        {
            InitializeComponent();
            // Each page instance builds its own fresh view model rather than receiving one.
            BindingContext = new MoreOptionsVM();
        }
    }
}
