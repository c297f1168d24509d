/*
 * Builds a Xamarin.Forms page from its compiled XAML and binds it to a view model made from the
 * given check-in.
 */
using FFImageLoading.Svg.Forms;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinChecklistPage : PageBase {
        public CheckinChecklistPage(CheckinX checkin) {
            InitializeComponent();
            // This runs after InitializeComponent, so the elements declared in XAML already exist
            // when their bindings resolve against this view model.
            BindingContext=new CheckinChecklistVM(checkin);
        }
    }
}
