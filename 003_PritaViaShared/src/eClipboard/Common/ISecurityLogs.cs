/*
 * Writes one security log entry for a permission type, a user number and some text.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Common
{
	public interface ISecurityLogs : IInjectionWeb
	{
		Task MakeLogEntry(SecurityLogX.PermissionXs permType, long userNum, string logText);
	}
}
