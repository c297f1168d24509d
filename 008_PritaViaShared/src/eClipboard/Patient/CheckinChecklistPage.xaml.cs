/*
 * Builds a page from compiled XAML, then binds its controls to a CheckinChecklistVM created from
 * the given check-in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

using RenneRen;

namespace PritaVia.Shared.eClipboard.Patient {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinChecklistPage : PageBase {
        public CheckinChecklistPage (CheckinX checkin) {
            InitializeComponent ();

            BindingContext = new CheckinChecklistVM (checkin);
        }
    }
}
