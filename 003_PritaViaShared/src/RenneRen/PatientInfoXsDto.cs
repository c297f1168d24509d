using System.Threading.Tasks;
using WeldaNex;
using PritaVia.Base;

namespace RenneRen
{
	///<summary>Simulates the PatientInfo class in WeldaNexPritaVia. Partial PatientInfo class for calls to the server.</summary>
	public class PatientInfoXsDto
	{
		/// <summary>
		/// Each call serializes the four PersistentProperties login values at call time, so they
		/// must be set before it runs.
		/// </summary>
		public async static Task<PatientInfoX> GetPatientInfoForPatNum_19_3_1(long patNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PatientInfoXs", "GetPatientInfoForPatNum_19_3_1", new object[] { patNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<PatientInfoX>(dtoString, false);
		}
	}
}
