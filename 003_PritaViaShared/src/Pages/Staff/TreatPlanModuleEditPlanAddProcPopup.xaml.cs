/*
 * Popup page that builds its XAML-compiled layout and binds it to the view model passed to its
 * constructor.
 */
using PritaVia.Base;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TreatPlanModuleEditPlanAddProcPopup : PopupPageBase
    {
        public TreatPlanModuleEditPlanAddProcPopup (TreatPlanModuleEditPlanAddProcVM vm)
		{
			InitializeComponent ();
            // Child elements in the XAML inherit this view model as their binding context unless
            // they set their own.
            BindingContext = vm;
        }
    }
}
