/*
 * Handles the clinical user session: password login, PIN creation and checking, a logged-in check
 * that considers expiry unless told not to, logout, auto-login by user number, and dashboard data.
 */
using PritaVia.Base;
using System.Threading.Tasks;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Common
{
	public interface IUserOD : IInjectionWeb
	{
		Task<bool> Login(string userName, string pass, bool isInitialLogin = false);

		bool VerifyPIN(string PIN);

		Task<bool> CreatePin(string userName, string pass, string PIN);

		bool IsClinicalUserLoggedIn(bool doCheckExpirey = true);

		Task<UserOdX> GetUserSecure();

		Task<bool> Logout();

		Task<bool> AutoLogin(long userNum);

		Task<ProviderDashboardDataX> GetInstProviderDashboardData(bool forceRefresh = false);
	}
}
