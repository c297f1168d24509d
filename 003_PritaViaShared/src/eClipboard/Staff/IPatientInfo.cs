/*
 * Serves staff patient info: paged search, patient details, a picture, updates, external
 * prescribing URL and navigation data, and selecting or deselecting the current patient against a
 * Xamarin.Forms Page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
	public interface IPatientInfo : IInjectionWeb
	{
		Task<List<PatientX>> GetPatientsForSearch(string searchText, int amount, int offset);

		Task<PatientInfoX> GetPatientInfoForPat(PatientX pat);

		/// <summary>
		/// The previous picture name goes in with the patient number, and the result pairs image
		/// bytes with a name.
		/// </summary>
		Task<System.Tuple<byte[], string>> GetPatientPicture(long patNum, string previousPatPicName);

		Task<string> GetDoseSpotUrlForPat(long patNum, long provNum);

		/// <summary>
		/// Takes the updated and the prior copy of the patient plus the acting user number.
		/// </summary>
		Task<bool> UpdatePatient(PatientX patUpdated, PatientX patOld, long userNum);

		Task<PatientX> GetPatient(long patNum);

		Task<bool> SyncChangesFromDoseSpot(long patNum);

		Task<bool> SetSelectedPatient(PatientX curPat, Page page);

		/// <summary>
		/// The page defaults to null.
		/// </summary>
		Task<bool> DeselectPatient(Page page = null);

		ImageSource GetImageforCurrentPat();

		Task<NewCropNavigationX> GetNewCropNavigationForPat(long patNum);
	}
}
