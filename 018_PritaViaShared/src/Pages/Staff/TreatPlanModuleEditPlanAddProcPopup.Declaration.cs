using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WeldaNex;
using CodeBase;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TreatPlanModuleEditPlanAddProcPopup : PopupPageBase {
	}
}
