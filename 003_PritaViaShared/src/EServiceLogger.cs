using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using static RenneRen.EServiceLogEnumX;

namespace PritaVia.Shared {
  /// <summary>
  /// Logs EServiceActions to the server (only for PatientPortals at the moment). 
  /// </summary>
	public class EServiceLogger:IEServiceLogger {

    /// <summary>
    /// Executes the http POST request to log an action for the patient if they are using patient portals.
    /// </summary>
    /// <param name="eServiceAction">The PritaVia enum/type of action user performed.</param>
    /// <param name="eServiceType">What type of eService are we trying to log.</param>
    /// <param name="keyType">Define what type of key we are pairing to this action (FKey).</param>
    /// <param name="clinicNum">The clinicNum the patient is checking into. NOTE:0 is the same as NOT-Set. For Clients, this is AIM...for Providers this is usually their clinic</param>
    /// <param name="patNum">The patient num who the action is being performed on.</param>
    /// <param name="FKey">The pri key this action is linked too. NOTE: If using keyType "eServiceSetupItem" this FKey should be the key from the setup table we are editing.</param>
    /// <param name="logGuid">The log GUID so we can link up edits for the same client.</param>
    /// <param name="note">Any notes about the action.</param>
    /// <returns>Should return a new LogGuid (it's better to take an existing guid for things like the SMS screen because there are so many actions.</returns>
    public async Task<string>MakeEServiceLogEntry(eServiceAction eServiceAction, eServiceType eServiceType, FKeyType keyType, long clinicNum, long patNum, long FKey, string logGuid, string note) {
      // A non-empty guid is a continuing session: the post runs in the background and the caller
      // gets an empty string back instead of a guid.
      if (logGuid != "") {
        TaskEx.FireAndForget(async () => {//Don't wait for it...just continue on.
          await EServiceLogXsDto.MakeEServiceLogEntry_22_2_0(eServiceAction, eServiceType, keyType, clinicNum, patNum, FKey, logGuid, note);
        });
        return "";
      }
      //Only need new GUID when user logs in and then logs out hence why we call include firstPageAction within the GUID generator
      return await EServiceLogXsDto.MakeEServiceLogEntry_22_2_0(eServiceAction, eServiceType, keyType, clinicNum, patNum, FKey, logGuid, note);
    }

    /// <summary>
    /// Logs When Opening a Patient Chart or each PatPortal page event. Used for logging FirstPageAction and LastPageAction (only for PatientPortal page events)
    /// </summary>
    /// <param name="eServiceAction">The action that was performed.</param>
    /// <param name="patNum">The patnum who the action was performed on</param>
    public async Task LogPageLoading(eServiceAction eServiceAction, long patNum) {
      // Always attaches the stored session guid, so page loads post in the background whenever
      // that guid is non-empty.
      await MakeEServiceLogEntry(eServiceAction, eServiceType.PPORTAL_XAM, FKeyType.None, PersistentProperties.GetClinicNumCur(), patNum, 0, PersistentProperties.LogSessionGuid, "");
    }
	}
}
