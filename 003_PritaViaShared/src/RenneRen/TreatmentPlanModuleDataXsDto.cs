/*
 * Drives the treatment-plan module through the remote TreatmentPlanModuleDataXs service. Each
 * method sends the patient number first, then a plan, a plan list or a module snapshot, along with
 * the shared session values. It then awaits ProcessOrThrowRequest with false. Archive, delete, get
 * and refresh return a TreatmentPlanModuleDataX read from the reply, and the PDF method returns a
 * MobileDataByteX list. The arguments are only serialized, never updated, so results come back
 * only through the return value.
 */
using PritaVia.Base;
using WeldaNex;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RenneRen {

	public class TreatmentPlanModuleDataXsDto {
		/// <summary>
		/// Archive and refresh send the whole module snapshot, while delete and get send one
		/// TreatmentPlanX. In every case patNum comes first in the array.
		/// </summary>
		public async static Task<TreatmentPlanModuleDataX> ArchiveTreatmentPlan_22_3_1(long patNum,TreatmentPlanModuleDataX treatmentPlanModuleDataX) {
			
      string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.TreatmentPlanModuleDataXs","ArchiveTreatmentPlan_22_3_1",new object[]{patNum,treatmentPlanModuleDataX}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<TreatmentPlanModuleDataX>(dtoString,false);

		}
	
		/// <summary>
		/// The plan to delete travels as a full TreatmentPlanX object rather than a key.
		/// </summary>
		public async static Task<TreatmentPlanModuleDataX> DeleteTreatmentPlan_22_3_1(long patNum,TreatmentPlanX treatPlanX) {

			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.TreatmentPlanModuleDataXs","DeleteTreatmentPlan_22_3_1",new object[]{patNum,treatPlanX}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<TreatmentPlanModuleDataX>(dtoString,false);
			
		}
	
		/// <summary>
		/// The list is a single array element, so for two plans the request array is {patNum,
		/// list}, which has two entries, not three.
		/// </summary>
		public async static Task<List<MobileDataByteX>> GetPDFForTreatmentPlans_22_3_1(long patNum,List<TreatmentPlanX> listTreatmentPlanXs) {

			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.TreatmentPlanModuleDataXs","GetPDFForTreatmentPlans_22_3_1",new object[]{patNum,listTreatmentPlanXs}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<List<MobileDataByteX>>(dtoString,false);
			
		}
	
		public async static Task<TreatmentPlanModuleDataX> GetTreatmentPlanData_22_3_1(long patNum,TreatmentPlanX treatmentPlanX) {

			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.TreatmentPlanModuleDataXs","GetTreatmentPlanData_22_3_1",new object[]{patNum,treatmentPlanX}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<TreatmentPlanModuleDataX>(dtoString,false);
			
		}
	
		/// <summary>
		/// Sends the caller's current snapshot and returns the snapshot read from the reply.
		/// </summary>
		public async static Task<TreatmentPlanModuleDataX> RefreshTreatmentPlanData_22_3_1(long patNum,TreatmentPlanModuleDataX treatmentPlanModuleDataX) {

			string dtoString=XamConvert.SerializeObject(new XamarinRequest("ZenveLinalWebCore.TreatmentPlanModuleDataXs","RefreshTreatmentPlanData_22_3_1",new object[]{patNum,treatmentPlanModuleDataX}
			,PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<TreatmentPlanModuleDataX>(dtoString,false);
			
		}
	}
}
