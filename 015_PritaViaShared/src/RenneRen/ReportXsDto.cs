/*
 * Report calls against the ReportXs target. Both methods send a single ReportRequestX inside a
 * XamarinRequest carrying the PersistentProperties login values, and await
 * ProcessXamarin.ProcessOrThrowRequest for the typed reply.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen {
    public class ReportXsDto {
        /// <summary>
        /// The reply is typed as a ConcurrentDictionary keyed by ReportParamType with IReportParam
        /// values, and that dictionary is returned to the caller as received.
        /// </summary>
        public static async Task<ConcurrentDictionary<ReportParamType,IReportParam>> GetParamData_20_4_1(ReportRequestX request){
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.ReportXs","GetParamData_20_4_1",
                new object[] {request}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<ConcurrentDictionary<ReportParamType,IReportParam>>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        public static async Task<ReportX> GetReport_20_4_1(ReportRequestX request){
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.ReportXs","GetReport_20_4_1",
                new object[] {request}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<ReportX>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
    }
}
