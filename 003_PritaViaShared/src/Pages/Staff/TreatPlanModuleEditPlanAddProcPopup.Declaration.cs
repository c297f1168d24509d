using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;
using PritaVia.Base;
using PritaVia.Base.Controls;
using RenneRen;

namespace PritaVia.Shared.Pages.Staff {
	public partial class TreatPlanModuleEditPlanAddProcPopup : PopupPageBase {

	}
}
