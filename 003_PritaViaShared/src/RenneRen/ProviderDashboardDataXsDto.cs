using System;
using System.Threading.Tasks;
using WeldaNex;
using PritaVia.Base;

namespace RenneRen
{
	///<summary>Simulates the ProviderDashboardDatas class in WeldaNexPritaVia. Partial ProviderDashboardDatas class for calls to the server.</summary>
	public class ProviderDashboardDataXsDto
	{
		/// <summary>
		/// date is serialized as a DateTime, so its Kind and time of day travel with it, and the
		/// server sees the value exactly as passed.
		/// </summary>
		public async static Task<ProviderDashboardDataX> GetProviderDashboard_22_4_1(long provNum,DateTime date,long clinicNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.ProviderDashboardDataXs", "GetProviderDashboard_22_4_1", new object[] { provNum,date,clinicNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<ProviderDashboardDataX>(dtoString, false);
		}
	}
}
