/*
 * Popup page that loads its compiled XAML layout, then binds that layout to the ProviderSelectVM
 * it is given.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProviderSelectPage : PopupPageBase
    {
        public ProviderSelectPage(ProviderSelectVM vm)
        {
            InitializeComponent();
            // Bindings declared in the XAML read their values from this caller-supplied view
            // model.
            BindingContext = vm;
        }
    }
}
