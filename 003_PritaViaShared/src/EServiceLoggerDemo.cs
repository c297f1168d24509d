using System.Threading.Tasks;
using RenneRen;
using static RenneRen.EServiceLogEnumX;

namespace PritaVia.Shared {
  /// <summary>
  /// Is really Mock Injection. However because we need to returns the string is required to differ this to the interface not the abstract class. Defined on startup as a demo class.
  /// </summary>
  internal class EServiceLoggerDemo : IEServiceLogger{
    /// <summary>
    /// Returns a fixed guid every time without contacting the server.
    /// </summary>
    public Task<string> MakeEServiceLogEntry(eServiceAction eServiceAction, eServiceType eServiceType, FKeyType keyType, long clinicNum, long patNum, long FKey, string logGuid, string note) {
      return Task.FromResult("demoguid");
    }

    public Task LogPageLoading(eServiceAction eServiceAction, long patNum) {
      return Task.FromResult("demoguid");
    }
  }
}
