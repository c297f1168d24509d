/*
 * Demo logger that makes no server call.
 */
using System.Threading.Tasks;
using static RenneRen.EServiceLogEnumX;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared {
	class EServiceLoggerDemo : IEServiceLogger, IInjectionWeb {
		public Task<string> MakeEServiceLogEntry(eServiceAction eServiceAction,eServiceType eServiceType,FKeyType keyType,
			long clinicNum,long patNum,long FKey,string logGuid,string note)
		{
			// Always returns the same fixed text.
			return Task.FromResult("demoguid");
		}
	}
}
