/*
 * Handles treatment-plan records through the remote TreatmentPlanXs service. The getter reads a
 * List<TreatmentPlanX> for a patient. The device-assignment and signing calls pass true and
 * discard the string reply. Each request carries its arguments in order plus the shared
 * PersistentProperties session values.
 */
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;

namespace RenneRen {

	public class TreatmentPlanXsDto {
		public async static Task<List<TreatmentPlanX>> GetTreatmentPlansForPat_22_3_1(long patNum) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.TreatmentPlanXs","GetTreatmentPlansForPat_22_3_1",new object[]{patNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<List<TreatmentPlanX>>(dtoString,false);
			
		}
	
		/// <summary>
		/// Device key first, plan key second, the same order as SetPaymentPlanMobileAppDevice. Both
		/// are long, so a swap would still compile.
		/// </summary>
		public async static Task SetTreatmentPlanMobileAppDevice_21_2_1(long mobileAppDeviceNum,long treatPlanNum) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.TreatmentPlanXs","SetTreatmentPlanMobileAppDevice_21_2_1",new object[]{mobileAppDeviceNum,treatPlanNum}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,true);
			
		}
	
		/// <summary>
		/// The patient signature precedes the practice signature in the array. Because both are
		/// strings, swapping the arguments silently swaps their positions in the request.
		/// </summary>
		public async static Task SignTreatmentPlan_19_4_1(long treatPlanNum,string signaturePatient,string signaturePractice) {
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.TreatmentPlanXs","SignTreatmentPlan_19_4_1",new object[]{treatPlanNum,signaturePatient,signaturePractice}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString,true);
			
		}
	
	}
}
