/*
 * Fetches account payment data for one patient and clinic by serializing a remote call request,
 * tagged with the stored login and key settings, and awaiting the processed reply, typed as
 * AccountPaymentDataX.
 */
using System;
using System.Threading.Tasks; 
using PritaVia.Base;
using Newtonsoft.Json;

namespace RenneRen {
	public class AccountPaymentDataXsDto {

		///<summary>Used by AccountModule when refreshed.</summary>
		public static async Task<AccountPaymentDataX> GetAccountPaymentData_20_1_1(long patNum,long clinicNum){
			string dtoString=XamConvert.SerializeObject(new XamarinRequest("MeldaRelWebCore.AccountPaymentDataXs","GetAccountPaymentData_20_1_1",new object[]{patNum,clinicNum},PersistentProperties.RegKeyNum,PersistentProperties.ClinicNumLogin,PersistentProperties.RequestKey,PersistentProperties.DoCompressDTO));
			return await ProcessXamarin.ProcessOrThrowRequest<AccountPaymentDataX>(dtoString);
		}
	}
}
