/*
 * Edits a dynamic payment plan as one module data object. The Task members refresh, create,
 * update, refresh estimates, delete, close out and fetch plans. The synchronous members add or
 * remove production entries, set terms, clear the object, or return it directly. Helpers work out
 * a period payment from APR, frequency, payment count, principal and down payment, and merge lists
 * of charges.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public interface IPaymentPlans : IInjectionWeb
	{
		/// <summary>
		/// A plan number of 0 is the default for both refresh and delete.
		/// </summary>
		Task<DynamicPaymentPlanModuleDataX> RefreshPaymentPlanModuleDataX(long paymentPlanNum=0);

		DynamicPaymentPlanModuleDataX GetPaymentPlanModuleDataX();

		/// <summary>
		/// The view model argument is optional and defaults to null.
		/// </summary>
		Task<DynamicPaymentPlanModuleDataX> CreateDynamicPaymentPlan(ViewModelBase vm = null);

		Task<DynamicPaymentPlanModuleDataX> RefreshEstimates();

		Task<DynamicPaymentPlanModuleDataX> UpdatePaymentPlanModuleDataX();

		Task<DynamicPaymentPlanModuleDataX> DeletePaymentPlanModuleDataX(long payPlanNum=0);

		Task<DynamicPaymentPlanModuleDataX> CloseoutPaymentPlanModuleDataX();

		DynamicPaymentPlanModuleDataX AddProductionToPaymentPlanModuleDataX(List<PayPlanProductionEntryX> listPayPlanProductionEntryToAdd);

		DynamicPaymentPlanModuleDataX RemoveProductionFromPaymentPlanModuleDataX(List<PayPlanProductionEntryX> listPayPlanProductionEntryToRemove);

		DynamicPaymentPlanModuleDataX SetPaymentPlanTermsModuleDataX(PaymentPlanTermsX paymentPlanTermsX);

		void ClearPaymentPlanModuleDataX();

		/// <summary>
		/// Returns a decimal even though every input is a double or an int.
		/// </summary>
		decimal CalculatePeriodPayment(double APR, PayPlanFrequencyX frequency, int payCount, double principalAmount, double downPayment);

		List<PayPlanChargeX> MergePayPlanCharges(List<PayPlanChargeX> listPayPlanCharges);

		Task<MobileDataByteX> GetPaymentPlanMobileDataBytes(long payPlanNum);

		Task<List<PaymentPlanX>> GetPaymentPlanListForPatient(long patNum);
	}
}
