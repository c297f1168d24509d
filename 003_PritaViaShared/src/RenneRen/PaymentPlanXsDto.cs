/*
 * Wraps payment-plan calls to the remote PaymentPlanXs service. Each method serializes a
 * XamarinRequest holding the endpoint name, its arguments in order and the shared
 * PersistentProperties session values, then awaits ProcessXamarin.ProcessOrThrowRequest. The two
 * getters read the reply as a plan list or as a MobileDataByteX. The two setters pass true and
 * discard the string reply.
 */
using WeldaNex;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen {

	public class PaymentPlanXsDto {
		/// <summary>
		/// A patient number of 7 goes out as the one-element array {7}, and the reply is read as
		/// List&lt;PaymentPlanX&gt;. Any empty or missing result is passed straight back, since
		/// nothing here inspects it.
		/// </summary>
		public async static Task<List<PaymentPlanX>> GetPaymentPlanListForPatient_22_3_1(long patNum) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.PaymentPlanXs","GetPaymentPlanListForPatient_22_3_1",new object[]{patNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<List<PaymentPlanX>>(dtoString,false);
			
		}
	
		///<summary>Gets the MobileDataByte for the specified PaymentPlan to create the PDF.</summary>
		public async static Task<MobileDataByteX> GetPaymentPlanMobileDataBytes_22_3_1(long payPlanNum) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.PaymentPlanXs","GetPaymentPlanMobileDataBytes_22_3_1",new object[]{payPlanNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<MobileDataByteX>(dtoString,false);
			
		}
	
		///<summary>Sets a payment plan's mobilappdevicenum</summary>
		public async static Task SetPaymentPlanMobileAppDevice_21_3_1(long mobileAppDeviceNum,long planNum) {
			// The device key comes first and the plan key second, the reverse of SignPaymentPlan,
			// where the plan key leads. A swap here would not show up as a compile error, because
			// both values are long.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.PaymentPlanXs","SetPaymentPlanMobileAppDevice_21_3_1",new object[]{mobileAppDeviceNum,planNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,true);
			
		}
	
		///<summary>Inserts a paymentPlan signature.  Does not allow updating.  Must delete old signature and run again with new signature.</summary>
		public async static Task SignPaymentPlan_21_3_1(long planNum,string signaturePatient) {
			// The signature string is sent exactly as passed, with no check for an existing
			// signature on this side.
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.PaymentPlanXs","SignPaymentPlan_21_3_1",new object[]{planNum,signaturePatient}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,true);
			
		}
	
	}
}
