/*
 * Implements IPaymentPlans without any backing data or server calls. The patient plan list comes
 * back as an empty list and the mobile data as a fresh default MobileDataByteX, each wrapped in an
 * already-completed task so awaiting callers carry on at once. Clearing module data does nothing
 * because no module data is held.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	public class PaymentPlansDemo:IPaymentPlans {
		public DynamicPaymentPlanModuleDataX AddProductionToPaymentPlanModuleDataX(List<PayPlanProductionEntryX> listAccountEntriesToAdd) {
			throw new NotImplementedException();
		}

		public decimal CalculatePeriodPayment(double APR,PayPlanFrequencyX frequency,int payCount,double principalAmount,double downPayment) {
			throw new NotImplementedException();
		}

		///<summary>The demo keeps no plan module data, so there is nothing to clear (the clinician home page clears it each time it loads).</summary>
		public void ClearPaymentPlanModuleDataX() {
		}

		public Task<DynamicPaymentPlanModuleDataX> CloseoutPaymentPlanModuleDataX() {
			throw new NotImplementedException();
		}

		public Task<DynamicPaymentPlanModuleDataX> CreateDynamicPaymentPlan(ViewModelBase vm=null) {
			throw new NotImplementedException();
		}

		public Task<DynamicPaymentPlanModuleDataX> DeletePaymentPlanModuleDataX(long paymentPlanNum=0) {
			throw new NotImplementedException();
		}

		/// <summary>
		/// The patient number is ignored, so every patient appears to have no payment plans. A new
		/// list is built on each call, so a caller that adds to it does not change what later calls
		/// return.
		/// </summary>
		public Task<List<PaymentPlanX>> GetPaymentPlanListForPatient(long patNum) {
			return Task.FromResult(new List<PaymentPlanX>());
		}

		/// <summary>
		/// Ignores the plan number and returns a new MobileDataByteX with default field values, so
		/// no bytes are fetched and each call gets its own instance.
		/// </summary>
		public Task<MobileDataByteX> GetPaymentPlanMobileDataBytes(long payPlanNum) {
			return Task.FromResult(new MobileDataByteX());
		}

		public DynamicPaymentPlanModuleDataX GetPaymentPlanModuleDataX() {
			throw new NotImplementedException();
		}

		public List<PayPlanChargeX> MergePayPlanCharges(List<PayPlanChargeX> listPayPlanCharges) {
			throw new NotImplementedException();
		}

		public Task<DynamicPaymentPlanModuleDataX> RefreshEstimates() {
			throw new NotImplementedException();
		}

		public Task<DynamicPaymentPlanModuleDataX> RefreshPaymentPlanModuleDataX(long paymentPlanNum=0) {
			throw new NotImplementedException();
		}

		public DynamicPaymentPlanModuleDataX RemoveProductionFromPaymentPlanModuleDataX(List<PayPlanProductionEntryX> listPayPlanProductionEntryToRemove) {
			throw new NotImplementedException();
		}

		public DynamicPaymentPlanModuleDataX SetPaymentPlanTermsModuleDataX(PaymentPlanTermsX paymentPlanTermsX) {
			throw new NotImplementedException();
		}

		public Task<DynamicPaymentPlanModuleDataX> UpdatePaymentPlanModuleDataX() {
			throw new NotImplementedException();
		}
	}
}
