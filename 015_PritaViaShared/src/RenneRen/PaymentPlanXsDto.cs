/*
 * Payment plan calls that return nothing. Each builds a XamarinRequest for the PaymentPlanXs
 * target with the PersistentProperties login values, serializes it with XamConvert, and awaits
 * ProcessOrThrowRequest<string> with true, discarding the reply.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen{
    public class PaymentPlanXsDto{
        public static async Task SetPaymentPlanMobileAppDevice_21_3_1(long mobileAppDeviceNum,long planNum) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PaymentPlanXs","SetPaymentPlanMobileAppDevice_21_3_1",
                new object[] {mobileAppDeviceNum, planNum}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req),true);
        }
        /// <summary>
        /// signaturePatient is sent as a plain string in slot one, after planNum; its format is not
        /// checked here.
        /// </summary>
        public static async Task SignPaymentPlan_21_3_1(long planNum,string signaturePatient) { 
            XamarinRequest req=new XamarinRequest("MeldaRelWebCore.PaymentPlanXs","SignPaymentPlan_21_3_1",
                new object[] {planNum, signaturePatient}
                ,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO);
            await ProcessXamarin.ProcessOrThrowRequest<string>(XamConvert.SerializeObject<XamarinRequest>(req),true);
        }
    }
}
