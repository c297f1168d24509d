using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Common {
	/// <summary>
	/// permType and userNum record what was done and by which user.
	/// </summary>
	public interface ISecurityLogs:IInjectionWeb {
			/// <summary>
		/// This needs to be called at every entrance to a mobile page (and others?)
		/// </summary>
		Task MakeLogEntry(
			SecurityLogX.PermissionXs permType,
			long userNum,
			string logText);
	}
}
