/*
 * Live staff patient service: each method returns, unawaited, the task from a versioned static
 * call on PatientInfoXsDto, PatientXsDto or eRxXsDto. Patient search and both eRx calls add the
 * clinic from PreferenceXamCache.Inst. The eRx calls also add the current user. Both values are
 * read at call time.
 */
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;

namespace PritaVia.Shared.eClipboard.Staff {
	public class PatientInfo : IPatientInfo {
		/// <summary>
		/// pat.PatNum is read before the call, so a null pat throws here rather than inside the
		/// task.
		/// </summary>
		public Task<PatientInfoX> GetPatientInfoForPat(PatientX pat) {
			return PatientInfoXsDto.GetPatientInfoForPatNum_19_3_1(pat.PatNum);
		}

		public Task<Tuple<byte[],string>> GetPatientPicture(long patNum,string previousPatPicName) {
			return PatientXsDto.GetPatientImage_19_3_1(patNum,previousPatPicName);
		}

		public Task<List<PatientX>> GetPatientsForSearch(string searchText,int amount,int offset) {
			return PatientXsDto.GetPatientsForSearch_19_3_1(searchText,amount,offset,PreferenceXamCache.Inst.ClinicNum);
		}

		public Task<string> GetDoseSpotUrlForPat(long patNum,long provNum) {
			return eRxXsDto.GetDoseSpotUrl_21_3_1(PreferenceXamCache.Inst.CurUserNum,patNum,PreferenceXamCache.Inst.ClinicNum,provNum);
		}
		/// <summary>
		/// Edits the patUpdated in the Database.
		/// </summary>
		public Task<bool> UpdatePatient(PatientX patUpdated,PatientX patOld,long userNum) {
			return PatientXsDto.UpdatePatient_22_1_1(patUpdated,patOld,userNum);
		}

		public Task<PatientX> GetPatient(long patNum) {
			return PatientXsDto.GetPatient_21_4_1(patNum);
		}

		public Task<bool> SyncChangesFromDoseSpot(long patNum) {
			return eRxXsDto.SyncMedicationsFromDoseSpot_21_4_1(PreferenceXamCache.Inst.CurUserNum, patNum, PreferenceXamCache.Inst.ClinicNum);
		}
	}
}
