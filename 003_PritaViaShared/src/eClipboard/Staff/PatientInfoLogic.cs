/*
 * Provides the staff-side patient operations in two forms behind IPatientInfo. PatientInfo
 * forwards each request to a versioned remote DTO call and fills in the current user and clinic
 * from PreferenceXamCache. PatientInfoDemo answers the same calls from fixed in-memory data and
 * throws for the eRx calls. In both forms, selecting or deselecting a patient updates device
 * check-in through ICheckinStart first and then asks IViewManager to rebuild the clinical display
 * on the given page. The current patient's photo is read from the selected-patient bubble overlay
 * on the top navigation page, with a bundled placeholder as the fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Media.Abstractions;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;


using Xamarin.Essentials;
using Xamarin.Forms;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;

namespace PritaVia.Shared.eClipboard.Staff {
	public class PatientInfo : IPatientInfo {
		/// <summary>
		/// pat must be non-null; only its PatNum is sent.
		/// </summary>
		public async Task<PatientInfoX> GetPatientInfoForPat(PatientX pat) {
			return await PatientInfoXsDto.GetPatientInfoForPatNum_19_3_1(pat.PatNum);
		}

		public async Task<Tuple<byte[], string>> GetPatientPicture(long patNum, string previousPatPicName) {
			return await  PatientXsDto.GetPatientImage_19_3_1(patNum, previousPatPicName);
		}

		public async Task<List<PatientX>> GetPatientsForSearch(string searchText, int amount, int offset) {
			// The cached clinic number is passed along with the search text and the paging values.
			return await PatientXsDto.GetPatientsForSearch_19_3_1(searchText, amount, offset, PreferenceXamCache.Inst.ClinicNum);
		}

		public async Task<string> GetDoseSpotUrlForPat(long patNum, long provNum) {
			return await eRxXsDto.GetDoseSpotUrl_21_3_1(PreferenceXamCache.Inst.CurUserNum, patNum, PreferenceXamCache.Inst.ClinicNum, provNum);
		}

		public async Task<bool> UpdatePatient(PatientX patUpdated, PatientX patOld, long userNum) {
			return await PatientXsDto.UpdatePatient_22_1_1(patUpdated, patOld, userNum);
		}

		public async Task<PatientX> GetPatient(long patNum) {
			return await PatientXsDto.GetPatient_21_4_1(patNum);
		}

		public async Task<bool> SyncChangesFromDoseSpot(long patNum) {
			return await eRxXsDto.SyncMedicationsFromDoseSpot_21_4_1(PreferenceXamCache.Inst.CurUserNum, patNum, PreferenceXamCache.Inst.ClinicNum);
		}


		/// <summary>
		/// The check-in patient is set and awaited before the display is built, and the returned
		/// bool comes only from the display setup.
		/// </summary>
		public async Task<bool> SetSelectedPatient(PatientX curPat, Page page) {
			await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(curPat.PatNum);
			return await Injection.Resolve<IViewManager>().TrySetupClinicalPatientDisplay(page); 
		}
		/// <summary>
		/// The cached bubble is dropped before check-in is cleared, so a later display build cannot
		/// reuse the old patient's bubble.
		/// </summary>
		public async Task<bool> DeselectPatient(Page page = null) {
			ViewManager.CachedPatientSelectedBubble = null;
			await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
			// With no page there is nothing to redisplay, so the method reports success.
			if (page == null) {
				ViewManager.CachedPatientSelectedBubble = null;
				return true;
			}
			return await Injection.Resolve<IViewManager>().TrySetupClinicalPatientDisplay(page);
		}

		public ImageSource GetImageforCurrentPat() {
			Page topPage = NavigationManager.Inst.GetTopPage();
			PatientSelectedBubbleView patientBubble = null;
			// A bubble is found only when the top page is a PageBase whose overlay is a
			// PatientSelectedBubbleView; on any other page patientBubble stays null.
			if (topPage is PageBase && ((PageBase)topPage).OverlayContent is PatientSelectedBubbleView) {
				patientBubble = (PatientSelectedBubbleView)((PageBase)topPage).OverlayContent;
			}
			if (patientBubble == null || patientBubble.PatientImageRaw == null) {
				// The placeholder is an embedded resource in the assembly that defines
				// ViewModelBase.
				return ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png", Assembly.GetAssembly(typeof(ViewModelBase)));
			}
			// The factory wraps the same byte array in a new MemoryStream each time the image
			// source asks for one.
			return ImageSource.FromStream(() => new System.IO.MemoryStream(patientBubble.PatientImageRaw));
		}

		public async Task<NewCropNavigationX> GetNewCropNavigationForPat(long patNum) {
			return await eRxXsDto.GetNewCropUrlAndData_22_4_1(PreferenceXamCache.Inst.CurUserNum, patNum, PreferenceXamCache.Inst.ClinicNum);
		}

	}

	public partial class PatientInfoDemo : DemoAbs, IPatientInfo {
		/// <summary>
		/// Builds a canned record around the given patient: one active peanut allergy, no
		/// appointments, and one prescription dated today that carries pat.PatNum.
		/// </summary>
		public async Task<PatientInfoX> GetPatientInfoForPat(PatientX pat) {
			return new PatientInfoX() {
				Patient = pat,
				ListAllergies = new List<AllergyX>() {
					new AllergyX() {
						AllergyNum = 1,
						IsActive = true,
						AllergyDefDescription = "Peanut",
						Reaction = "Hives"
					}
				},
				ListAppointments = new List<AppointmentX>(),
				ListPrescriptions = new List<RxPatX>() {
					new RxPatX() {
						RxDateStart = DateTime.Today,
						DispenseAmount = "10",
						RxNum = 1,
						DrugName = "Advil",
						PatNum = pat.PatNum,
					}
				}
			};
		}

		/// <summary>
		/// Returns a completed task holding null, so awaiting it yields no picture.
		/// </summary>
		public Task<Tuple<byte[], string>> GetPatientPicture(long patNum, string previousPatPicName) {
			return Task.FromResult<Tuple<byte[], string>>(null);
		}

		public async Task<List<PatientX>> GetPatientsForSearch(string searchText, int amount, int offset) {
			// Matches case-insensitively against first name immediately followed by last name, so
			// "johns" finds John Smith but "john s" finds nobody. A null search text becomes ""
			// and returns all four demo patients. amount and offset are ignored.
			return GetDemoPats().Where(x => (x.FName + x.LName).ToLower().Contains((searchText?.ToLower()) ?? "")).ToList(); ;
		}

		public Task<string> GetDoseSpotUrlForPat(long patNum, long provNum) {
			// The method is not async, so the exception is thrown at the call itself rather than
			// through a faulted task.
			throw new XamException("Cannot access eRx in Demo mode. Sorry!");
		}

		public async Task<bool> UpdatePatient(PatientX patUpdated, PatientX patOld, long userNum = 0) {
			// Reports success without storing anything.
			return true;
		}

		public async Task<PatientX> GetPatient(long patNum) {
			// Returns null for any number other than 1 to 4.
			return GetDemoPats().FirstOrDefault(x => x.PatNum == patNum);
		}
		/// <summary>
		/// A new list is built on each call, so callers that change it do not affect later calls.
		/// </summary>
		public static List<PatientX> GetDemoPats() {
			return new List<PatientX>() { 
				new PatientX() { PatNum = 1, LName = "Smith", FName = "John" },
				new PatientX() { PatNum = 2, LName = "Jones", FName = "Abigail" },
				new PatientX() { PatNum = 3, LName = "Doe", FName = "Jane" },
				new PatientX() { PatNum = 4, LName = "Doe", FName = "John" },
			};
		}

		public Task<bool> SyncChangesFromDoseSpot(long patNum) {
			throw new XamException("Cannot access eRx in Demo mode. Sorry!");
		}

		public async Task<bool> SetSelectedPatient(PatientX curPat, Page page) {
			await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(curPat.PatNum);
			return await Injection.Resolve<IViewManager>().TrySetupClinicalPatientDisplay(page);
		}
		public async Task<bool> DeselectPatient(Page page = null) {
			ViewManager.CachedPatientSelectedBubble = null;
			await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
			if (page == null) {
				ViewManager.CachedPatientSelectedBubble = null;
				return true;
			}
			return await Injection.Resolve<IViewManager>().TrySetupClinicalPatientDisplay(page);
		}

		public ImageSource GetImageforCurrentPat() {
			// Demo mode never has a photo.
			return ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png", Assembly.GetAssembly(typeof(ViewModelBase)));
		}
	}


}
