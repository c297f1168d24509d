/*
 * Builds the compiled XAML layout of the page and binds it to a fresh MedicalInfoVM.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicalInfoPage : PageBase
    {
        public MedicalInfoPage()
        {
            InitializeComponent();
            // Each page instance gets its own view model, so no binding state is shared between
            // pages.
            BindingContext = new MedicalInfoVM();
        }
    }
}
