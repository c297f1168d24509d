using System;
using System.Threading.Tasks;

namespace PritaVia.Base {
	///<summary>Logout from anywhere in the app. The signed-in version's code sets its own cleanup (SetVersionedLogout), and the start sets the
	///return to the login page (SetStartLogout).</summary>
	public static class LogoutEvents {
		private static Func<string,Task> _startLogout;

		///<summary>The signed-in version's cleanup; its argument tells whether the logout is of that version only (switch user: its own login
		///page stays) or a full one.</summary>
		public static Func<bool,Task> OnVersionedLogout { get; private set; }

		public static void SetVersionedLogout(Func<bool,Task> onVersionedLogout) {
			OnVersionedLogout=onVersionedLogout;
		}

		///<summary>Sets what returns to the start's login page, showing the given error.</summary>
		public static void SetStartLogout(Func<string,Task> startLogout) {
			_startLogout=startLogout;
		}

		///<summary>Logs out: runs the version's cleanup and, unless isVersionedLogoutOnly, goes back to the start's login page with the error (if
		///any) and forgets the version's cleanup.</summary>
		public static async Task Logout(ViewModelBase vm,bool isVersionedLogoutOnly=false,string error="") {
			if(OnVersionedLogout!=null) {
				await OnVersionedLogout(isVersionedLogoutOnly);
			}
			if(isVersionedLogoutOnly) {
				return;
			}
			OnVersionedLogout=null;
			if(_startLogout!=null) {
				await _startLogout(error);
			}
		}
	}
}
