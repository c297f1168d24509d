/*
 * Passes each patient request to the matching server DTO call and returns its task unchanged.
 * Patient search and the DoseSpot URL also send the clinic number from preferences, and the
 * DoseSpot call sends the current user number too.
 */
using PritaVia.Base;
using PritaVia.Shared;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tuple=System.Tuple;
namespace PritaVia.Shared.MobileWeb {
	public partial class PatientInfo:IPatientInfo,IInjectionWeb,IInjection {
		/// <summary>
		/// pat must not be null, since only its PatNum is sent.
		/// </summary>
		public Task<RenneRen.PatientInfoX> GetPatientInfoForPat(PatientX pat) {
			return PatientInfoXsDto.GetPatientInfoForPatNum_19_3_1(pat.PatNum);
		}
		
		public Task<Tuple<byte[],string>> GetPatientPicture(long patNum,string previousPatPicName) {
			return PatientXsDto.GetPatientImage_19_3_1(patNum,previousPatPicName);
		}
		
		public Task<List<PatientX>> GetPatientsForSearch(string searchText,int amount,int offset) {
			// Search results are limited to the clinic currently chosen in preferences, with
			// amount and offset passed through for paging.
			return PatientXsDto.GetPatientsForSearch_19_3_1(searchText,amount,offset,PreferenceXamCache.Inst.ClinicNum);
		}
		
		public async Task<string> GetDoseSpotUrlForPat(long patNum) {
			return await eRxXsDto.GetDoseSpotUrl_19_3_1(PreferenceXamCache.Inst.CurUserNum,patNum,PreferenceXamCache.Inst.ClinicNum);
		}
		
		public async Task<bool> UpdatePatient(PatientX patUpdated,PatientX patOld) {
			return await PatientXsDto.UpdatePatient_19_3_1(patUpdated,patOld);
		}
	}
}
