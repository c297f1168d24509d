/*
 * Writes an eService log entry through the server DTO.
 */
using System.Threading.Tasks;
using static RenneRen.EServiceLogEnumX;
using PritaVia.Base;
using RenneRen;
using CodeBase;

namespace PritaVia.Shared {
	public class EServiceLogger : IEServiceLogger, IInjectionWeb {
		public async Task<string> MakeEServiceLogEntry(eServiceAction eServiceAction,eServiceType eServiceType,FKeyType keyType,
			long clinicNum,long patNum,long FKey,string logGuid,string note)
		{
			// Any logGuid other than the empty string, null included, is sent in the background
			// and an empty string is returned at once. Only an empty logGuid waits for the server
			// and returns its result.
			if(logGuid!=""){
				TaskEx.FireAndForget(async () => {
					await EServiceLogXsDto.MakeEServiceLogEntry_22_2_0(eServiceAction,eServiceType,keyType,
					clinicNum,patNum,FKey,logGuid,note);
				});
				return "";
			}
			return await EServiceLogXsDto.MakeEServiceLogEntry_22_2_0(eServiceAction,eServiceType,keyType,
				clinicNum,patNum,FKey,logGuid,note);
		}
	}
}
