/*
 * Gives a XAML-compiled Xamarin.Forms page a public, settable TreatPlan property with no logic of
 * its own, so callers can read or replace the plan it holds.
 */
using Newtonsoft.Json;
using ODCrud;
using PritaVia.Base;
using PritaVia.Controls;
using PritaVia.Shared.Controls;
using PritaVia.Shared.Pages.Popups.PatEdit;
using WeldaNex;
using WeldaNex.Sigma;
using Xamarin.Forms.Xaml;
namespace PritaVia.Shared.Pages.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TreatPlanModuleEditPlanPage : PageBase {
		#region fields
		#endregion
        #region properties: public
        /// <summary>
        /// Plain auto-property: assigning it runs no validation and raises no change notification.
        /// </summary>
        public TreatPlan TreatPlanCur { get; set; }
        #endregion
		#region constructor
		#endregion
		#region methods: public
		#endregion
	}
}
