/*
 * Requests e-prescribing URLs, navigation data and medication pulls or syncs from the server. Each
 * method builds a XamarinRequest for the eRxXs type string with its own method-name string and
 * positional arguments, and adds the PersistentProperties registration, clinic, request-key and
 * compression values. It then serializes the request and returns what
 * ProcessXamarin.ProcessOrThrowRequest yields for it. All five methods start from the same
 * userNum, patNum and clinicNum triple.
 */
using System.Threading.Tasks;
using WeldaNex;
using PritaVia.Base;

namespace RenneRen
{
    ///<summary>Simulates the eRxXses class in WeldaNexPritaVia. Partial eRxXses class for calls to the server.</summary>
    public class eRxXsDto
    {
        /// <summary>
        /// The URL comes back as a plain string. The clinicNum argument here is separate from the
        /// ClinicNumLogin added to every request.
        /// </summary>
        public async static Task<string> GetDoseSpotUrl_19_3_1(long userNum,long patNum,long clinicNum)
        {
            // create dtoX
            string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.eRxXs", "GetDoseSpotUrl_19_3_1", new object[] { userNum,patNum,clinicNum },
                   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString, false);
		}
		/// <summary>
		/// Adds provNum as the fourth array element. The earlier overload stays available because
		/// each one sends its own method-name string.
		/// </summary>
		public async static Task<string> GetDoseSpotUrl_21_3_1(long userNum,long patNum,long clinicNum,long provNum)
        {
            // create dtoX
            string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.eRxXs", "GetDoseSpotUrl_21_3_1", new object[] { userNum,patNum,clinicNum,provNum },
                   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString, false);
		}
		/// <summary>
		/// Returns a NewCropNavigationX instead of a bare string, so callers get the navigation
		/// data in one typed object.
		/// </summary>
		public async static Task<NewCropNavigationX> GetNewCropUrlAndData_22_4_1(long userNum,long patNum,long clinicNum)
        {
            // create dtoX
            string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.eRxXs", "GetNewCropUrlAndData_22_4_1", new object[] { userNum,patNum,clinicNum },
                   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<NewCropNavigationX>(dtoString, false);
		}
		/// <summary>
		/// The bool is the server's answer passed straight through; nothing here interprets it.
		/// </summary>
		public async static Task<bool> PullMedicationsFromNewCrop_22_4_1(long userNum,long patNum,long clinicNum)
        {
            // create dtoX
            string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.eRxXs", "PullMedicationsFromNewCrop_22_4_1", new object[] { userNum,patNum,clinicNum },
                   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(dtoString, false);
		}
		/// <summary>
		/// Uses the same argument triple and bool return as PullMedicationsFromNewCrop_22_4_1. Only
		/// the method-name string selects the other service.
		/// </summary>
		public async static Task<bool> SyncMedicationsFromDoseSpot_21_4_1(long userNum,long patNum,long clinicNum)
        {
            // create dtoX
            string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.eRxXs", "SyncMedicationsFromDoseSpot_21_4_1", new object[] { userNum,patNum,clinicNum },
                   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(dtoString, false);
		}
	}
}
