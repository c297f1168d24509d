/*
 * Patient lookups and updates sent to the PatientXs target. Each method builds a XamarinRequest
 * from its arguments plus the PersistentProperties login values, serializes it with XamConvert and
 * awaits ProcessXamarin.ProcessOrThrowRequest typed to the result it returns. All five methods
 * return a value, so none of them passes the extra true argument that the calls with no result
 * use.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen {
    public class PatientXsDto {
        /// <summary>
        /// Sends searchText, limit and clinicNum in that order. Unlike GetPatientsForSearch_19_3_1,
        /// there is no offset slot.
        /// </summary>
        public static async Task<List<PatientX>> GetMatchingPatsByPhone_19_3_1(string searchText,int limit,long clinicNum){
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PatientXs","GetMatchingPatsByPhone_19_3_1",
                new object[] {searchText, limit,clinicNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<List<PatientX>>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        public static async Task<PatientX> GetPatient_21_4_1(long patNum){
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PatientXs","GetPatient_21_4_1",
                new object[] {patNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<PatientX>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// previousPicName is sent along with patNum, and the reply is read as a Tuple of a byte
        /// array and a string, which is handed back to the caller as received.
        /// </summary>
        public static async Task<Tuple<byte[],string>> GetPatientImage_19_3_1(long patNum,string previousPicName){
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PatientXs","GetPatientImage_19_3_1",
                new object[] {patNum, previousPicName}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<Tuple<byte[],string>>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// limit and offset fill slots one and two, between searchText and clinicNum. Nothing here
        /// checks them for zero or negative values before sending.
        /// </summary>
        public static async Task<List<PatientX>> GetPatientsForSearch_19_3_1(string searchText,int limit,int offset,long clinicNum){
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PatientXs","GetPatientsForSearch_19_3_1",
                new object[] {searchText, limit, offset, clinicNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<List<PatientX>>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
        /// <summary>
        /// Sends the updated PatientX first, the old PatientX second and userNum last, then returns
        /// the bool reply as received.
        /// </summary>
        public static async Task<bool> UpdatePatient_22_1_1(PatientX patientUpdated,PatientX patientOld,long userNum){
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PatientXs","UpdatePatient_22_1_1",
                new object[] {patientUpdated, patientOld, userNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            return await ProcessXamarin.ProcessOrThrowRequest<bool>(XamConvert.SerializeObject<XamarinRequest>(req));
        }
    }
}
