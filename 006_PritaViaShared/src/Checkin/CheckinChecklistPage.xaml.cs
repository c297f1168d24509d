/*
 * Shows a checklist for one check-in by loading the compiled XAML layout, then binding it to a
 * view model built from that check-in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneRen;
using PritaVia.Base;

namespace PritaVia.Shared.Checkin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckinChecklistPage : PageBase
    {
        public CheckinChecklistPage(CheckinX checkin)
        {
            InitializeComponent();
            // Set after InitializeComponent so the bindings declared in XAML pick up this view
            // model.
            this.BindingContext = new CheckinChecklistVM(checkin);
        }
    }
}
