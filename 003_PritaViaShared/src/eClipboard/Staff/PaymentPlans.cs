/*
 * Keeps the dynamic payment plan module data for the current patient in one static Inst that every
 * PaymentPlans object shares. Each load, create, update, close-out and delete goes through a
 * versioned remote DTO call, and the data it returns replaces Inst. Every method first calls
 * ValidateProperties, which requires a cached patient and user and, depending on its flags, loaded
 * data and a selected plan. RefreshPaymentPlanModuleDataX or CreateDynamicPaymentPlan must
 * therefore run before the calls that edit Inst. Production attach and remove and term changes
 * edit Inst locally until UpdatePaymentPlanModuleDataX sends them. The class also merges charges
 * by date and computes an amortized period payment from an APR.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using RenneRen;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;


namespace PritaVia.Shared.eClipboard.Staff {
	public class PaymentPlans : IPaymentPlans {
		/// <summary>
		/// Static, so all instances see the same module data until ClearPaymentPlanModuleDataX sets
		/// it to null.
		/// </summary>
		private static DynamicPaymentPlanModuleDataX _inst;
		public static DynamicPaymentPlanModuleDataX Inst { get => _inst; set => _inst = value; }

		public DynamicPaymentPlanModuleDataX GetPaymentPlanModuleDataX() {
			ValidateProperties();
			return Inst;
		}
		/// <summary>
		/// The plan is reselected by matching PayPlanNum in the returned list, so a number that is
		/// not in ListPaymentPlans leaves no selected plan.
		/// </summary>
		public async Task<DynamicPaymentPlanModuleDataX> RefreshPaymentPlanModuleDataX(long paymentPlanNum = 0) {
			ValidateProperties();
			Inst = await DynamicPaymentPlanModuleDataXsDto.GetModuleData_22_4_1(PreferenceXamCache.Inst.CurPatNum, PreferenceXamCache.Inst.CurUserNum, paymentPlanNum);
			Inst.PaymentPlanXSelected = Inst.ListPaymentPlans.FirstOrDefault(x => x.PayPlanNum == paymentPlanNum);
			if (Inst.PaymentPlanXSelected != null) {
				// Counts distinct charge dates among expected charges whose PayPlanChargeNum is 0;
				// for example, three such charges on two dates give 2.
				Inst.PaymentPlanXSelected.ChargesRemaining = Inst.ListPayPlanChargesExpected.FindAll(x => x.PayPlanChargeNum == 0).GroupBy(x => x.ChargeDate).Count();
			}
			return Inst;
		}

		public async Task<DynamicPaymentPlanModuleDataX> CreateDynamicPaymentPlan(ViewModelBase vm = null) {
			// Loaded data is required because the Transworld flags are read from Inst.
			ValidateProperties(true);
			bool isGuarInCollectionsAndTransworldEnabled = Inst.IsTransworldEnabled && Inst.IsGuarInCollections;
			if (isGuarInCollectionsAndTransworldEnabled) {
				string msg =
				"The guarantor of this family has been sent to TSI for a past due balance.\r\nCreating this payment plan will suspend the TSI account for a maximum of 50 days if the account is in the Accelerator or Profit Recovery stage.\r\nContinue creating the payment plan?" +
				"\r\n\r\nYes - Create the payment plan, send a suspend message to TSI, and change the guarantor's billing type to " + Inst.TransworldBillingType + "." +
				"\r\n\r\nNo - Do not create the payment plan and allow TSI to continue managing the account.";
				// Without a view model to ask, or on a No answer, creation is refused by throwing.
				// A Yes sends the flag so the server side handles the collections case.
				if (vm == null || !await vm.DisplayYesNo("Warning", msg)) {
					throw new XamException("The guarantor of this family has been sent to TSI for a past due balance.");
				}
			}
			Inst = await DynamicPaymentPlanModuleDataXsDto.CreateDynamicPaymentPlan_22_4_1(PreferenceXamCache.Inst.CurPatNum, PreferenceXamCache.Inst.CurUserNum, isGuarInCollectionsAndTransworldEnabled);
			return Inst;
		}

		public async Task<DynamicPaymentPlanModuleDataX> RefreshEstimates() {
			ValidateProperties(true, true);
			Inst = await DynamicPaymentPlanModuleDataXsDto.RefreshEstimates_22_4_1(PreferenceXamCache.Inst.CurUserNum, Inst);
			return Inst;
		}

		public async Task<DynamicPaymentPlanModuleDataX> UpdatePaymentPlanModuleDataX() {
			ValidateProperties(true, true);
			bool isGuarInCollectionsAndTransworldEnabled = Inst.IsTransworldEnabled && Inst.IsGuarInCollections;
			// The plan number is captured before Inst is replaced, so the same plan can be
			// reselected in the returned data.
			long paymentPlanNum = Inst?.PaymentPlanXSelected?.PayPlanNum ?? 0;
			// The guarantor from the edited terms is copied onto the selected plan before it is
			// sent.
			Inst.PaymentPlanXSelected.Guarantor = Inst.PaymentPlanTerms.GuarantorNum;
			Inst = await DynamicPaymentPlanModuleDataXsDto.UpdateDynamicPaymentPlan_22_4_1(PreferenceXamCache.Inst.CurUserNum, Inst, isGuarInCollectionsAndTransworldEnabled);
			Inst.PaymentPlanXSelected = Inst.ListPaymentPlans.FirstOrDefault(x => x.PayPlanNum == paymentPlanNum);
			if (Inst.PaymentPlanXSelected != null) {
				Inst.PaymentPlanXSelected.ChargesRemaining = Inst.ListPayPlanChargesExpected.FindAll(x => x.PayPlanChargeNum == 0).GroupBy(x => x.ChargeDate).Count();
			}
			return Inst;
		}

		public async Task<DynamicPaymentPlanModuleDataX> CloseoutPaymentPlanModuleDataX() {
			ValidateProperties(true, true);
			Inst = await DynamicPaymentPlanModuleDataXsDto.CloseoutDynamicPaymentPlan_22_4_1(PreferenceXamCache.Inst.CurUserNum, Inst);
			return Inst;
		}

		public async Task<DynamicPaymentPlanModuleDataX> DeletePaymentPlanModuleDataX(long payPlanNum = 0) {
			// A selected plan is required only when no payPlanNum is given. Otherwise the
			// selection is replaced by a lookup in ListPaymentPlans, which gives null when no plan
			// matches.
			ValidateProperties(true, payPlanNum == 0);
			if (payPlanNum != 0) {
				Inst.PaymentPlanXSelected = Inst.ListPaymentPlans.FirstOrDefault(x => x.PayPlanNum == payPlanNum);
			}
			Inst = await DynamicPaymentPlanModuleDataXsDto.DeleteDynamicPaymentPlan_22_4_1(PreferenceXamCache.Inst.CurUserNum, Inst);
			return Inst;
		}

		public DynamicPaymentPlanModuleDataX AddProductionToPaymentPlanModuleDataX(List<PayPlanProductionEntryX> listAccountEntriesToAdd) {
			ValidateProperties(true, true);
			// Entries with an AccountEntryX are queued for attachment. Entries without one are
			// treated as already stored, so adding them back only cancels a pending removal.
			List<PayPlanProductionEntryX> listAdjustments = listAccountEntriesToAdd.FindAll(x => x.AccountEntryX != null);
			List<PayPlanProductionEntryX> listProductionInDB = listAccountEntriesToAdd.FindAll(x => x.AccountEntryX == null);
			// Duplicates are skipped by PriKey plus PriKeyType, so adding the same entry twice
			// keeps one request.
			Inst.ListAttachedProductionRequest.AddRange(listAdjustments.Select(x => x.AccountEntryX).
				Where(x => !Inst.ListAttachedProductionRequest.Exists(y => x.PriKey == y.PriKey && x.PriKeyType == y.PriKeyType)));
			Inst.ListRemovedProductionRequest.RemoveAll(x => listProductionInDB.Exists(y => x.PriKeyType == y.PriKeyType && x.PriKey == y.PriKey));
			return Inst;
		}

		public DynamicPaymentPlanModuleDataX RemoveProductionFromPaymentPlanModuleDataX(List<PayPlanProductionEntryX> listPayPlanProductionEntryToRemove) {
			ValidateProperties(true, true);
			// Mirrors the add path: stored entries are queued for removal without duplicates, and
			// new entries are dropped from the pending attach list.
			List<PayPlanProductionEntryX> listProductionNotInDB = listPayPlanProductionEntryToRemove.FindAll(x => x.AccountEntryX != null);
			List<PayPlanProductionEntryX> listProductionInDB = listPayPlanProductionEntryToRemove.FindAll(x => x.AccountEntryX == null);
			Inst.ListRemovedProductionRequest.AddRange(listProductionInDB.
				Where(x => !Inst.ListRemovedProductionRequest.Exists(y => x.PriKey == y.PriKey && x.PriKeyType == y.PriKeyType)));
			Inst.ListAttachedProductionRequest.RemoveAll(x => listProductionNotInDB.Exists(y => x.PriKeyType == y.PriKeyType && x.PriKey == y.PriKey));
			return Inst;
		}

		/// <summary>
		/// Replaces the terms wholesale; nothing is sent until UpdatePaymentPlanModuleDataX.
		/// </summary>
		public DynamicPaymentPlanModuleDataX SetPaymentPlanTermsModuleDataX(PaymentPlanTermsX paymentPlanTermsX) {
			ValidateProperties(true, true);
			Inst.PaymentPlanTerms = paymentPlanTermsX;
			return Inst;
		}

		public void ClearPaymentPlanModuleDataX() {
			Inst = null;
		}

		/// <summary>
		/// Checks run in order and the first failure is thrown. Patient and user are always
		/// checked, and the flags add the data and selection checks.
		/// </summary>
		public static void ValidateProperties(bool checkInst = false, bool checkSelectedPlan = false) {
			if (PreferenceXamCache.Inst.CurPatNum == 0) {
				throw new XamException("No patient selected.");
			}
			if (PreferenceXamCache.Inst.CurUserNum == 0) {
				throw new XamException("No user logged in.");
			}
			if (checkInst && Inst == null) {
				throw new XamException("No payment plan module data loaded.");
			}
			if (checkSelectedPlan && (Inst == null || Inst.PaymentPlanXSelected == null)) {
				throw new XamException("No payment plan selected.");
			}
		}

		public List<PayPlanChargeX> MergePayPlanCharges(List<PayPlanChargeX> listPayPlanCharges) {
			List<PayPlanChargeX> retVal = new List<PayPlanChargeX>();
			// Groups keep the order of first appearance. Principal, interest and payment are
			// summed per date, and the largest balance is kept. For example, charges with
			// principal 50 and 30 and balances 200 and 150 on one date give principal 80 and
			// balance 200.
			foreach (List<PayPlanChargeX> subList in listPayPlanCharges.GroupBy(x => x.ChargeDate).Select(x => x.ToList()).ToList()) {
				PayPlanChargeX merged = new PayPlanChargeX();
				//it's ok to just take the first one because they're in the same group
				//so they have to have the same charge date
				merged.ChargeDate = subList.FirstOrDefault().ChargeDate;
				merged.Principal = subList.Sum(x => x.Principal);
				merged.Interest = subList.Sum(x => x.Interest);
				merged.Balance = subList.Max(x => x.Balance);
				merged.Payment = subList.Sum(x => x.Payment);
				retVal.Add(merged);
			}
			return retVal;
		}

		public async Task<List<PaymentPlanX>> GetPaymentPlanListForPatient(long patNum) 
			=> await PaymentPlanXsDto.GetPaymentPlanListForPatient_22_3_1(patNum);

		public async Task<MobileDataByteX> GetPaymentPlanMobileDataBytes(long payPlanNum) 
			=> await PaymentPlanXsDto.GetPaymentPlanMobileDataBytes_22_3_1(payPlanNum);

		///<summary>Gets period payment by calculating it from APR, frequency, and payment count</summary>
		public decimal CalculatePeriodPayment(double APR, PayPlanFrequencyX frequency, int payCount, double principalAmount, double downPayment) {
			double periodRate = CalcPeriodRate(APR, frequency);
			decimal retVal;
			retVal = 0;
			double periodPayment = 0;
			// The down payment is removed first, so the payment covers only the financed amount.
			principalAmount -= downPayment;
			if (APR == 0) {//special case: no interest
				// Without interest the amount is split evenly; payCount must be positive.
				periodPayment = principalAmount / payCount;
			}
			else {
				// Amortization P·r / (1 − (1+r)^−n). For 1200 at 12% monthly over 12 payments, r
				// is 0.01 and the result is about 106.6185.
				periodPayment = principalAmount * periodRate / (1 - (Math.Pow(1 + periodRate, -payCount)));
			}
			//round up so that this first approximation is closer.
			retVal = (decimal)((Math.Ceiling((periodPayment) * Math.Pow(10, Convert.ToDouble(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalDigits)))) / Math.Pow(10, Convert.ToDouble(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalDigits)));
			return retVal;
		}

		///<summary>Internal use only.  Enter the APR as double in the usual way, such as 15.2 for 15.2%</summary>
		private static double CalcPeriodRate(double APR, PayPlanFrequencyX frequency) {
			// A zero APR gives a zero rate.
			if (APR == 0) {//special case, avoid dividing by zero
				return 0;
			}
			switch (frequency) {
				case PayPlanFrequencyX.Weekly:
					return APR / 100 / (52);
				case PayPlanFrequencyX.Biweekly:
					// 52 / 2 is integer division and yields 26 periods.
					return APR / 100 / (52 / 2);
				case PayPlanFrequencyX.Monthly:
					return APR / 100 / 12;
			  case PayPlanFrequencyX.EveryOtherMonth:
					// Every-other-month uses six periods a year.
					return APR / 100 / 6;
				case PayPlanFrequencyX.Quarterly:
				// Quarterly and any frequency not listed above use four periods a year; for
				// example, APR 12 gives 0.03.
				default:
					return APR / 100 / 4;
			}
		}

	}
}
