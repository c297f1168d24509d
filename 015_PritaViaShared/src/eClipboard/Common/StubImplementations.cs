/*
 * Holds two ISecurityLogs implementations. One passes each entry to
 * SecurityLogXsDto.MakeLogEntry_22_1_1, and the other records nothing.
 */
using System;
using PritaVia.Base;
using System.Threading.Tasks;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Common
{
	class SecurityLogs:ISecurityLogs,IInjectionWeb,IInjection {
		public async Task MakeLogEntry(SecurityLogX.PermissionXs permType,long userNum,String logText) {
			await SecurityLogXsDto.MakeLogEntry_22_1_1(permType,userNum,logText);
		}
	}

	class SecurityLogsDemo:ISecurityLogs,IInjectionWeb,IInjection {
		/// <summary>
		/// Returns an already completed task, so callers that await it carry on at once.
		/// </summary>
		public Task MakeLogEntry(SecurityLogX.PermissionXs permType,long userNum,string logText) {
			return Task.CompletedTask;//Do nothing.
		}
	}
}
