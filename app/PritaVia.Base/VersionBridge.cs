using System;
using System.Threading.Tasks;

namespace PritaVia.Base {
	///<summary>Calls from Base into the signed-in version's code, which sets them at its login (MWLogin.RegisterVersionBridge, CheckinVM).
	///Each takes its argument as JSON text. Reset (at logout) forgets them.</summary>
	public class VersionBridge {
		public static VersionBridge Inst { get; }=new VersionBridge();

		///<summary>Writes an exception (as JSON) to the office's eService log; returns the log entry's session.</summary>
		public Func<string,Task<string>> MakeEServiceLogEntryFromException { get; set; }

		///<summary>Tells the office which page the device shows (the page's index as JSON).</summary>
		public Func<string,Task<bool>> SetMobileAppDevicePage { get; set; }

		///<summary>Runs the call with the argument, or returns the default of T when the version set none.</summary>
		public async Task<T> ExectueTask<T>(Func<string,Task<T>> func,string argument) {
			if(func==null) {
				return default(T);
			}
			return await func(argument);
		}

		public void Reset() {
			MakeEServiceLogEntryFromException=null;
			SetMobileAppDevicePage=null;
		}
	}
}
