/*
 * Treatment plan calls that return nothing. Each builds a XamarinRequest for the TreatmentPlanXs
 * target with the PersistentProperties login values, serializes it with XamConvert, and awaits
 * ProcessOrThrowRequest<string> with true, dropping the reply.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen{
    public class TreatmentPlanXsDto{
        public static async Task SetTreatmentPlanMobileAppDevice_21_2_1(long mobileAppDeviceNum,long treatPlanNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.TreatmentPlanXs","SetTreatmentPlanMobileAppDevice_21_2_1",
                new object[] {mobileAppDeviceNum, treatPlanNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req),true);
        }
        /// <summary>
        /// Both signatures are strings sent as given, patient before practice, after treatPlanNum.
        /// </summary>
        public static async Task SignTreatmentPlan_19_4_1(long treatPlanNum,string signaturePatient,string signaturePractice) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.TreatmentPlanXs","SignTreatmentPlan_19_4_1",
                new object[] {treatPlanNum, signaturePatient, signaturePractice}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req),true);
        }
    }
}
