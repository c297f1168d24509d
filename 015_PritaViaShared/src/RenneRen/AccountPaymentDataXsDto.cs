/*
 * Asks "MeldaRelWebCore.AccountPaymentDataXs" for account payment data by patNum and clinicNum. It
 * serializes one XamarinRequest that carries both numbers plus the PersistentProperties login
 * values, awaits ProcessOrThrowRequest, and returns the reply typed as AccountPaymentDataX.
 */
using PritaVia.Base;
using System;
using System.Threading.Tasks;

namespace RenneRen
{
	public class AccountPaymentDataXsDto
    {
        public static async Task<AccountPaymentDataX> GetAccountPaymentData_20_1_1(long patNum,long clinicNum)
        {
            return await ProcessXamarin.ProcessOrThrowRequest<AccountPaymentDataX>(
              XamConvert.SerializeObject(
                  new XamarinRequest(
                      "MeldaRelWebCore.AccountPaymentDataXs",
                      nameof(GetAccountPaymentData_20_1_1),
                      new object[] { patNum, clinicNum },
                      PersistentProperties.RegKeyNum,
                      PersistentProperties.ClinicNumLogin,
                      PersistentProperties.RequestKey,
                      PersistentProperties.DoCompressDTO
                  )
              )
          );
        }
    }
}
