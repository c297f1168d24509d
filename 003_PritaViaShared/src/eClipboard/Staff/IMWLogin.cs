/*
 * Handles staff login: it resolves a user id from a username and password, saves credentials,
 * fetches the mobile cache for clinics and a user, and registers reauthentication and a version
 * bridge.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public interface IMWLogin : IInjectionWeb
	{
		string GetHelpText();

		Task<long> GetUserIdentifier(string username, string password);

		void RegisterForReauthentication();

		void UnregisterForReauthentication();

		/// <summary>
		/// Only the username and user id are passed here, not the password.
		/// </summary>
		void SaveCredentials(string username, long userId);

		Task<MobileCacheResultX> GetMobileCache(List<long> listClinicNums, long userNum);

		void RegisterVersionBridge();
	}
}
