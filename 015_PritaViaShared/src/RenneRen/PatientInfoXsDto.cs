/*
 * Requests one patient's info record from "MeldaRelWebCore.PatientInfoXs" by patNum, sends the
 * PersistentProperties login values with it, and returns the reply typed as PatientInfoX.
 */
using PritaVia.Base;
using WeldaNex;
using System;
using System.Threading.Tasks;

namespace RenneRen
{
	public class PatientInfoXsDto
	{
		/// <summary>
		/// Makes the call to PatientInfos.GetPatientInfoForPatNumMobile().
		/// </summary>
		public static async Task<PatientInfoX> GetPatientInfoForPatNum_19_3_1(long patNum)
		{
			// nameof sends the name with its version suffix, so the suffix decides which server
			// method is called.
			return await ProcessXamarin.ProcessOrThrowRequest<PatientInfoX>(
				XamConvert.SerializeObject(
					new XamarinRequest(
						"MeldaRelWebCore.PatientInfoXs",
						nameof(GetPatientInfoForPatNum_19_3_1),
						new object[] { patNum },
						PersistentProperties.RegKeyNum,
						PersistentProperties.ClinicNumLogin,
						PersistentProperties.RequestKey,
						PersistentProperties.DoCompressDTO
					)
				)
			);
		}
	}
}
