/*
 * Page that binds its compiled XAML to a view model built from the given check-in.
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

            // Set after the XAML loads so its bindings resolve against this view model.
            BindingContext = new CheckinChecklistVM(checkin);
        }
    }
}
