/*
 * Sends dynamic payment plan operations to the server as named remote calls and returns the
 * server's result as a DynamicPaymentPlanModuleDataX. Every method builds a XamarinRequest from a
 * fixed target type string, its own method-name string and a positional argument array. It adds
 * the current PersistentProperties registration, clinic, request-key and compression values,
 * serializes the request with XamConvert, and awaits ProcessXamarin.ProcessOrThrowRequest with
 * false as the second argument. The methods keep no state of their own; only the
 * PersistentProperties values, read at call time, link them.
 */
using System;
using System.Threading.Tasks;
using WeldaNex;
using PritaVia.Base;

namespace RenneRen
{
	///<summary>Simulates the DynamicPaymentPlanModules class in WeldaNexPritaVia. Partial DynamicPaymentPlanModules class for calls to the server.</summary>
	public class DynamicPaymentPlanModuleDataXsDto
	{
		/// <summary>
		/// Sends userNum first and moduleDataX second. The array is positional, so swapping the two
		/// would change what the server receives even though it still compiles.
		/// </summary>
		public async static Task<DynamicPaymentPlanModuleDataX> CloseoutDynamicPaymentPlan_22_4_1(long userNum,DynamicPaymentPlanModuleDataX moduleDataX)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.DynamicPaymentPlanModuleDataXs", "CloseoutDynamicPaymentPlan_22_4_1", new object[] { userNum,moduleDataX },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<DynamicPaymentPlanModuleDataX>(dtoString, false);
		}

		/// <summary>
		/// This is the only call here that takes no module data argument and starts from patNum
		/// instead; the flag travels as the third array element.
		/// </summary>
		public async static Task<DynamicPaymentPlanModuleDataX> CreateDynamicPaymentPlan_22_4_1(long patNum,long userNum,bool IsTsiPayPlanAndInCollections)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.DynamicPaymentPlanModuleDataXs", "CreateDynamicPaymentPlan_22_4_1", new object[] { patNum,userNum,IsTsiPayPlanAndInCollections },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<DynamicPaymentPlanModuleDataX>(dtoString, false);
		}
		/// <summary>
		/// It has the same shape as the closeout call, and only the method-name string differs, so
		/// that string, not the C# method name, picks the server operation.
		/// </summary>
		public async static Task<DynamicPaymentPlanModuleDataX> DeleteDynamicPaymentPlan_22_4_1(long userNum,DynamicPaymentPlanModuleDataX moduleDataX)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.DynamicPaymentPlanModuleDataXs", "DeleteDynamicPaymentPlan_22_4_1", new object[] { userNum,moduleDataX },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<DynamicPaymentPlanModuleDataX>(dtoString, false);
		}
		/// <summary>
		/// Sends patNum, userNum and paymentPlanNum in that order. Its result has the type that the
		/// other calls here take back as moduleDataX.
		/// </summary>
		public async static Task<DynamicPaymentPlanModuleDataX> GetModuleData_22_4_1(long patNum,long userNum,long paymentPlanNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.DynamicPaymentPlanModuleDataXs", "GetModuleData_22_4_1", new object[] { patNum,userNum,paymentPlanNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<DynamicPaymentPlanModuleDataX>(dtoString, false);
		}
		/// <summary>
		/// Nothing here writes into the moduleDataX argument, so callers read refreshed estimates
		/// from the returned object.
		/// </summary>
		public async static Task<DynamicPaymentPlanModuleDataX> RefreshEstimates_22_4_1(long userNum,DynamicPaymentPlanModuleDataX moduleDataX)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.DynamicPaymentPlanModuleDataXs", "RefreshEstimates_22_4_1", new object[] { userNum,moduleDataX },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<DynamicPaymentPlanModuleDataX>(dtoString, false);
		}
		/// <summary>
		/// Sends module data from an earlier call plus the same flag that CreateDynamicPaymentPlan
		/// sends, in the order userNum, moduleDataX, flag.
		/// </summary>
		public async static Task<DynamicPaymentPlanModuleDataX> UpdateDynamicPaymentPlan_22_4_1(long userNum,DynamicPaymentPlanModuleDataX moduleDataX,bool IsTsiPayPlanAndInCollections)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.DynamicPaymentPlanModuleDataXs", "UpdateDynamicPaymentPlan_22_4_1", new object[] { userNum,moduleDataX,IsTsiPayPlanAndInCollections },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<DynamicPaymentPlanModuleDataX>(dtoString, false);
		}
	}
}
