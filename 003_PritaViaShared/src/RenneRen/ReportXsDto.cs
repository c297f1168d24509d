/*
 * Requests report data from the remote ReportXs service. Both methods send one ReportRequestX
 * through the same serialize-and-await path with the shared session values. One reads the reply as
 * a ConcurrentDictionary of parameters keyed by ReportParamType; the other reads it as a ReportX.
 */
using WeldaNex;
using PritaVia.Base;
using System;

namespace RenneRen {
	public class ReportXsDto {
		public static async System.Threading.Tasks.Task<System.Collections.Concurrent.ConcurrentDictionary<ReportParamType,IReportParam>> GetParamData_20_4_1(ReportRequestX request) {

			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.ReportXs","GetParamData_20_4_1",new object[]{request}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<System.Collections.Concurrent.ConcurrentDictionary<ReportParamType,IReportParam>>(dtoString,false);
			
		}
	
		/// <summary>
		/// Takes the same request type as GetParamData_20_4_1. Nothing here modifies request, so
		/// one instance can be passed to both calls.
		/// </summary>
		public static async System.Threading.Tasks.Task<ReportX> GetReport_20_4_1(ReportRequestX request){

			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.ReportXs","GetReport_20_4_1",new object[]{request}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<ReportX>(dtoString,false);
			
		}
	
	}
}
