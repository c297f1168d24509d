/*
 * Builds the root navigation page, starting on an empty placeholder page, hands its view model
 * delegates that show action sheets and alerts through this page, then registers the page with the
 * shared navigation manager.
 */
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Shared;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class MasterNavigationPage : NavigationPage
    {
        //================================================================================
        // Constructor
        //================================================================================

        public MasterNavigationPage() : base(new EmptyContentPage(new ContentViewBase()))
        {
            this.InitializeComponent();

            // Reads the binding context as it stands after InitializeComponent; the as-cast yields
            // null when it is not a ViewModelBase, so the dialog wiring is skipped.
            var vm = BindingContext as ViewModelBase;

            if (vm != null)
            {
                // Each delegate forwards to this page's own dialog methods and returns their task.
                vm.SetDisplayActionSheetAction((title, cancel, destruction, extraButtons) =>
                {
                    return DisplayActionSheet(title, cancel, destruction, extraButtons);
                });
                vm.SetDisplayAlertFunc((title, message, cancel) =>
                {
                    return DisplayAlert(title, message, cancel);
                });
                vm.SetDisplayAlertAcceptFunc((title, message, accept, cancel) =>
                {
                    return DisplayAlert(title, message, accept, cancel);
                });
            }

            // Registration comes last, after the page is built and wired.
            PritaVia.Base.NavigationManager.Inst.SetRootNavgation(this);
        }
    }
}
