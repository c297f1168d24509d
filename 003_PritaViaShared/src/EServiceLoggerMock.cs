using System.Threading.Tasks;
using CodeBase;
using RenneRen;
using static RenneRen.EServiceLogEnumX;

namespace PritaVia.Shared {
  /// <summary>
  /// Is really Mock Injection. However because we need to returns the string is required to differ this to the interface not the abstract class. Defined on startup as a demo class.
  /// </summary>
  public class EServiceLoggerMock : IEServiceLogger{

    public Task<string> MakeEServiceLogEntry(eServiceAction eServiceAction, eServiceType eServiceType, FKeyType keyType, long clinicNum, long patNum, long FKey, string logGuid, string note) {
      // Follows the real logger's contract: an existing guid returns empty, and only a new session
      // gets a guid.
      if (!logGuid.IsNullOrEmpty()){//logGuid is supplied, meaning we already have a log guid assigned during this patient session. Action will be linked
        return Task.FromResult("");
      }
      return Task.FromResult("mockguid");//no log guid, return new one for logging.
    }

    public Task LogPageLoading(eServiceAction eServiceAction, long patNum) {
      return Task.Factory.StartNew(() => "demoguid");
    }

  }
}
