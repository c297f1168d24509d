/*
 * Builds the check-in checklist page from its XAML and binds it to a view model that wraps the
 * given check-in.
 */
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinChecklistPage : PageBase
    {
        public CheckinChecklistPage(CheckinX checkin)
        {
            InitializeComponent();
            // Each page instance gets its own view model, and the page's XAML bindings read from
            // it.
            BindingContext = new CheckinChecklistVM(checkin);
        }
    }
}
