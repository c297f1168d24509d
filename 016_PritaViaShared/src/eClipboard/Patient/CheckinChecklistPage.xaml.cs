/*
 * Loads the page's compiled XAML, then binds it to a CheckinChecklistVM built from the supplied
 * check-in.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinChecklistPage : PageBase
    {
        public CheckinChecklistPage(CheckinX checkin)
        {
            InitializeComponent();

            // Set after InitializeComponent, so it overrides any binding context the XAML sets.
            BindingContext = new CheckinChecklistVM(checkin);
        }
    }
}
