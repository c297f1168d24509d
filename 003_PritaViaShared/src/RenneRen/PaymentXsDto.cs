using System;
using System.Threading.Tasks;
using WeldaNex;
using PritaVia.Base;

namespace RenneRen
{
	///<summary>Simulates the Payments class in WeldaNexPritaVia. Partial Payments class for calls to the server.</summary>
	public class PaymentXsDto
	{
		/// <summary>
		/// The true flag marks a call with no expected return value. The string type argument is
		/// only a placeholder for the generic, and failures still throw.
		/// </summary>
		public async static Task DeleteCreditCard_20_1_1(long patNum,long creditCardNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PaymentXs", "DeleteCreditCard_20_1_1", new object[] { patNum,creditCardNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data, where there has been no return value typically.
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString, true);
		}
		/// <summary>
		/// Returns a URL string from the server for entering a card alias for the patient.
		/// </summary>
		public async static Task<string> GetHpfUrlForCreditCardAlias_20_1_1(long patNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PaymentXs", "GetHpfUrlForCreditCardAlias_20_1_1", new object[] { patNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString, false);
		}
		/// <summary>
		/// amount is a double, so it is serialized as a binary floating value. Values such as 0.1
		/// are not exact.
		/// </summary>
		public async static Task<string> GetHpfUrlForPayment_20_1_1(long patNum,string payNote,double amount)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PaymentXs", "GetHpfUrlForPayment_20_1_1", new object[] { patNum,payNote,amount },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString, false);
		}
		/// <summary>
		/// saveCard is appended fourth, and otherwise the arguments match the 20_1_1 version.
		/// </summary>
		public async static Task<string> GetHpfUrlForPayment_21_4_1(long patNum,string payNote,double amount,bool saveCard)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PaymentXs", "GetHpfUrlForPayment_21_4_1", new object[] { patNum,payNote,amount,saveCard },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString, false);
		}
		/// <summary>
		/// The charge uses a stored card identified by creditCardNum. Since nothing is returned,
		/// success is known only from the absence of an exception.
		/// </summary>
		public async static Task MakePaymentWithAlias_20_1_1(long patNum,string payNote,double amount,long creditCardNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PaymentXs", "MakePaymentWithAlias_20_1_1", new object[] { patNum,payNote,amount,creditCardNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data, where there has been no return value typically.
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString, true);
		}
	}
}
