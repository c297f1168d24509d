/*
 * Builds the page from its XAML, then binds it to a view model created from the check-in passed to
 * the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinChecklistPage : PageBase
    {
        public CheckinChecklistPage(RenneRen.CheckinX checkin)
        {
            InitializeComponent();
            BindingContext = new CheckinChecklistVM(checkin);
        }
    }
}
