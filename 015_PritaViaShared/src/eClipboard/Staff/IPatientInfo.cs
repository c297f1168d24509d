using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	public interface IPatientInfo:IInjectionWeb {
		/// <summary>
		/// amount and offset page through the results: amount 20 with offset 40 returns the third
		/// page.
		/// </summary>
		Task<List<PatientX>> GetPatientsForSearch(string searchText, int amount, int offset);
		Task<PatientInfoX> GetPatientInfoForPat(PatientX pat);
		/// <summary>
		/// If "&lt;new data requested&gt;" is passed in as the previousPatPicName, then it will always retrieve the whole thing,
		/// otherwise it can return the text &lt;current image is still valid&gt; to indciate that the same image is being used and no bytes are returned.
		/// </summary>
		Task<System.Tuple<byte[], string>> GetPatientPicture(long patNum, string previousPatPicName);
		Task<string> GetDoseSpotUrlForPat(long patNum, long provNum);
		/// <summary>
		/// Takes both the updated and the old patient, plus the number of the user making the
		/// change.
		/// </summary>
		Task<bool> UpdatePatient(PatientX patUpdated, PatientX patOld, long userNum);
		Task<PatientX> GetPatient(long patNum);
		/// <summary>
		/// Calls the webservice SyncPatChangesWithDoseSpot to sync any manual changes to the patient made in DoseSpot with OD.
		/// </summary>
		Task<bool> SyncChangesFromDoseSpot(long patNum);
	}
}
