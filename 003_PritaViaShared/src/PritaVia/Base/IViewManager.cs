/*
 * Validates clinical login with an optional popup type, sets up the clinical patient display on a
 * page, sets slide menu state, and refreshes the master flyout.
 */
using PritaVia.Base;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Base
{
	public interface IViewManager : IInjectionWeb
	{
		Task<bool> ValidateClinical(LoginPopupTypeEnum loginTypeOverride = LoginPopupTypeEnum.Validate);

		Task<bool> TrySetupClinicalPatientDisplay(Page page);

		Task<SlideMenuState> SetSlideMenuState(SlideMenuState slideMenuState);

		void RefreshMasterFlyout();
	}
}
