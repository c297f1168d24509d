/*
 * Mock logger that makes no server call.
 */
using System.Threading.Tasks;
using static RenneRen.EServiceLogEnumX;
using PritaVia.Base;
using RenneRen;
using CodeBase;

namespace PritaVia.Shared {
	public class EServiceLoggerMock : IEServiceLogger, IInjectionWeb {
		public Task<string> MakeEServiceLogEntry(eServiceAction eServiceAction,eServiceType eServiceType,FKeyType keyType,
			long clinicNum,long patNum,long FKey,string logGuid,string note)
		{
			// A non-empty logGuid gives an empty string, and a null or empty one gives the fixed
			// "mockguid".
			if(!logGuid.IsNullOrEmpty()){
				return Task.FromResult("");
			}
			return Task.FromResult("mockguid");
		}
	}
}
