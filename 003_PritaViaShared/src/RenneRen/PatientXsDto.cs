using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WeldaNex;
using PritaVia.Base;

namespace RenneRen
{
	///<summary>Simulates the Patients class in WeldaNexPritaVia. Partial Patients class for calls to the server.</summary>
	public class PatientXsDto
	{
		/// <summary>
		/// limit is passed through unchanged to bound the result count. Unlike
		/// GetPatientsForSearch, this call sends no offset, so results cannot be paged.
		/// </summary>
		public async static Task<List<PatientX>> GetMatchingPatsByPhone_19_3_1(string searchText, int limit, long clinicNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PatientXs", "GetMatchingPatsByPhone_19_3_1", new object[] { searchText, limit, clinicNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<List<PatientX>>(dtoString, false);
		}
		/// <summary>
		/// The patient is looked up by patNum alone. clinicNum is not an argument, and only the
		/// login clinic travels with the request.
		/// </summary>
		public async static Task<PatientX> GetPatient_21_4_1(long patNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PatientXs", "GetPatient_21_4_1", new object[] { patNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<PatientX>(dtoString, false);
		}
		///<summary>Returns the byte[] image and newPicName to cache.</summary>
		public async static Task<Tuple<byte[],string>> GetPatientImage_19_3_1(long patNum,string previousPicName)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PatientXs", "GetPatientImage_19_3_1", new object[] { patNum,previousPicName },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<Tuple<byte[],string>>(dtoString, false);
		}
		/// <summary>
		/// limit and offset page the results. For example, limit 20 and offset 40 ask for the third
		/// page of 20.
		/// </summary>
		public async static Task<List<PatientX>> GetPatientsForSearch_19_3_1(string searchText, int limit, int offset, long clinicNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PatientXs", "GetPatientsForSearch_19_3_1", new object[] { searchText,limit,offset,clinicNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<List<PatientX>>(dtoString, false);
		}
		/// <summary>
		/// Both the updated and the old patient objects are sent whole. The old copy must be the
		/// one first loaded, since the server receives both.
		/// </summary>
		public async static Task<bool> UpdatePatient_19_3_1(PatientX patientUpdated,PatientX patientOld)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PatientXs", "UpdatePatient_19_3_1", new object[] { patientUpdated,patientOld },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(dtoString, false);
		}
		/// <summary>
		/// This matches the 19_3_1 overload, with userNum appended as a third argument after the
		/// two patient objects.
		/// </summary>
		public async static Task<bool> UpdatePatient_22_1_1(PatientX patientUpdated,PatientX patientOld,long userNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PatientXs", "UpdatePatient_22_1_1", new object[] { patientUpdated,patientOld,userNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<bool>(dtoString, false);
		}
	}
}
