using WeldaNex.WebTypes;
using RenneRen;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared.MobileWeb
{
	public interface IMWLogin : IInjectionWeb
	{
		///<summary>Used by the login page to display an alert to the user.</summary>
		string GetHelpText();

		/// <summary>
		/// Returns the user id for these credentials.
		/// </summary>
		Task<long> GetUserIdentifier(string username,string password);

		/// <summary>
		/// Must be paired with UnregisterForReauthentication.
		/// </summary>
		void RegisterForReauthentication();

		void UnregisterForReauthentication();

		/// <summary>
		/// Stores the user id, not the password.
		/// </summary>
		void SaveCredentials(string username,long userId);

		Task<MobileCacheResultX> GetMobileCache(List<long> listClinicNums,long userNum);
	}
}
