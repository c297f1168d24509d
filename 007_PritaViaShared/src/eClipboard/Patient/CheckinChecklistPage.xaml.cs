/*
 * Builds a check-in checklist page by loading its compiled XAML layout, then binding it to a view
 * model made from the given check-in.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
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
            // Each page gets a fresh view model for the check-in it was passed.
            BindingContext = new CheckinChecklistVM(checkin);
        }
    }
}
