/*
 * Sends requests to "MeldaRelWebCore.eRxXs". Two variants of GetDoseSpotUrl return a string for a
 * user, patient and clinic, and SyncMedicationsFromDoseSpot_21_4_1 returns a bool. Each method
 * builds one XamarinRequest with the PersistentProperties login values and awaits
 * ProcessOrThrowRequest.
 */
using PritaVia.Base;
using System;
using System.Threading.Tasks;

namespace RenneRen
{
	public class eRxXsDto
    {
        #region Supports ERx_Mobile_Grid
        /// <summary>
        /// Sends userNum, patNum and clinicNum in that order and returns the reply as a plain
        /// string.
        /// </summary>
        public static async Task<string> GetDoseSpotUrl_19_3_1(long userNum,long patNum,long clinicNum)
        {
            return await ProcessXamarin.ProcessOrThrowRequest<string>(
              XamConvert.SerializeObject(
                  new XamarinRequest(
                      "MeldaRelWebCore.eRxXs",
                      nameof(GetDoseSpotUrl_19_3_1),
                      new object[] { userNum,patNum,clinicNum },
                      PersistentProperties.RegKeyNum,
                      PersistentProperties.ClinicNumLogin,
                      PersistentProperties.RequestKey,
                      PersistentProperties.DoCompressDTO
                  )
              )
          );
        }

		//Support 21.3 and higher.
		public static async Task<string> GetDoseSpotUrl_21_3_1(long userNum,long patNum,long clinicNum,long provNum) {
			// Sends the same request as GetDoseSpotUrl_19_3_1 with provNum appended as a fourth
			// value.
			return await ProcessXamarin.ProcessOrThrowRequest<string>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.eRxXs",
					  nameof(GetDoseSpotUrl_21_3_1),
					  new object[] { userNum,patNum,clinicNum,provNum },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  )
		  );
		}

		public static async Task<bool> SyncMedicationsFromDoseSpot_21_4_1(long userNum,long patNum,long clinicNum) {
			// Takes the same three values as GetDoseSpotUrl_19_3_1 but returns a bool from the
			// reply instead of a string.
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(
			  XamConvert.SerializeObject(
				  new XamarinRequest(
					  "MeldaRelWebCore.eRxXs",
					  nameof(SyncMedicationsFromDoseSpot_21_4_1),
					  new object[] { userNum,patNum,clinicNum },
					  PersistentProperties.RegKeyNum,
					  PersistentProperties.ClinicNumLogin,
					  PersistentProperties.RequestKey,
					  PersistentProperties.DoCompressDTO
				  )
			  )
		  );
		}
		#endregion Supports ERx_Mobile_Grid
	}
}
