/*
 * Declares staff login calls: GetUserIdentifier turns username and password into a long ID,
 * SaveCredentials takes a username with such an ID, GetMobileCache loads by clinics.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	public interface IMWLogin:IInjectionWeb {
		string GetHelpText();
		Task<long> GetUserIdentifier(string username, string password);
		void RegisterForReauthentication();
		void UnregisterForReauthentication();
		void SaveCredentials(string username, long userId);
		Task<MobileCacheResultX> GetMobileCache(List<long> listClinicNums, long userNum);
	}
}
