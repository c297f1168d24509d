/*
 * Holds the parameter set for one internal report in a concurrent dictionary keyed by
 * ReportParamType, and provides typed reads over it. InitReportParams fills the dictionary from
 * GetListParams. That method's per-report lists set each parameter's kind, default value and
 * selection mode, with date defaults computed from today's date at call time.
 * MergeSelectableReportParams then copies option lists, selection modes and logic values from a
 * second dictionary into matching existing entries, without adding keys. TryGetParam,
 * TryGetParamValue and TryGetSelectableListKeys read entries back, and GetOrderedBindableUI maps
 * the entries to display items placed by their index in GetListParams.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace RenneRen {
	///<summary>Class matching the Business/UI class counterpart exactly.</summary>
	public partial class ReportXParams {
		/// <summary>
		/// Starts empty. InitReportParams replaces the whole instance rather than clearing it, so a
		/// reference taken to the old dictionary keeps the old entries. Every method here reads
		/// this property at call time, so they all see the replacement.
		/// </summary>
		public ConcurrentDictionary<ReportParamType,IReportParam> DictParams { get; set; }=new ConcurrentDictionary<ReportParamType, IReportParam>();

		/// <summary>
		/// Returns the entry for key cast to T. With doThrowException left at its default of true,
		/// a missing key or an entry of another type throws XamException instead of returning
		/// false, so a caller that wants a plain true/false check must pass false.
		/// </summary>
		public bool TryGetParam<T>(ReportParamType key,out T value,bool doThrowException=true) where T : IReportParam {
			value=default;
			// An entry stored under key but of a type other than T is handled exactly like a
			// missing key: value stays at its default.
			if(DictParams.TryGetValue(key,out IReportParam paramInterface) && paramInterface is T) {//is also a null check
				value=(T)paramInterface;
			}
			if(value==null && doThrowException) {
				throw new XamException($"Param could not be found: {key}");
			}
			// The result is just the null test on value, so it is true only when a matching entry
			// was found and cast.
			return value!=null;
		}

		///<summary>Gets the value of the param of this type: the selected options of a SelectableReportParam, else the Value of a ReportParam&lt;T&gt;. False when it is absent or holds another type.</summary>
		public bool TryGetParamValue<T>(ReportParamType key,out T value) {
			value=default;
			// Selectable params are checked first. When ListSelectedOptions matches T, as with
			// List<ReportParamOption> requested by TryGetSelectableListKeys, the whole selection
			// list is returned rather than a single value.
			if(DictParams.TryGetValue(key,out IReportParam param) && param is SelectableReportParam selectableParam && selectableParam.ListSelectedOptions is T listSelected) {
				value=listSelected;
				return true;
			}
			// param was still assigned by the TryGetValue above and is null when the key is
			// absent, so this test also fails for a missing key. A SelectableReportParam whose
			// selection is not a T also falls through to this test.
			if(param is ReportParam<T> valueParam) {
				value=valueParam.Value;
				return true;
			}
			// Reached for a missing key or an entry matching neither shape. Unlike TryGetParam,
			// this method never throws on a miss.
			return false;
		}

		/// <summary>
		/// Same as the overload below with the all-selected flag discarded. Key -1 is still
		/// stripped from listKeys unless doRemoveAllSelection is false.
		/// </summary>
		public bool TryGetSelectableListKeys(ReportParamType key,out List<long> listKeys,bool doRemoveAllSelection=true) {
			return TryGetSelectableListKeys(key,out listKeys,out bool _,doRemoveAllSelection);
		}

		/// <summary>
		/// Reads a selectable param's chosen options as their long keys. The code treats key -1 as
		/// the "all" choice: isAllSelected reports whether it was chosen and, by default, it is
		/// removed from listKeys. For selected keys -1, 4 and 9, the result is listKeys 4 and 9
		/// with isAllSelected true; with doRemoveAllSelection false, listKeys keeps all three.
		/// </summary>
		public bool TryGetSelectableListKeys(ReportParamType key,out List<long> listKeys,out bool isAllSelected,bool doRemoveAllSelection=true) {
			listKeys=null;
			isAllSelected=false;
			// Only a selection typed as List<ReportParamOption> passes this check. Otherwise
			// listKeys stays null and the method returns false.
			if(TryGetParamValue(key,out List<ReportParamOption> listSelected)) {
				listKeys=listSelected.Select(x => x.Key).ToList();
				// Computed before the removal below, so the flag still reports the "all" choice
				// after the -1 key has been stripped.
				isAllSelected=listKeys.Any(x => x==-1);
				if(doRemoveAllSelection) {
					listKeys.RemoveAll(x => x==-1);
				}
			}
			// True whenever the param was read, even when only -1 was chosen and listKeys ends up
			// empty, so the count has to be checked separately from the result.
			return listKeys!=null;
		}

		/// <summary>
		/// Rebuilds the dictionary from scratch for internalType, so values merged or set earlier
		/// are discarded. Report types whose list is empty leave DictParams empty.
		/// </summary>
		public void InitReportParams(InternalReportType internalType) {
			// ToDictionary throws ArgumentException if a list holds two params with the same
			// ParamType, so each list in GetListParams has to keep its param types unique.
			DictParams=new ConcurrentDictionary<ReportParamType, IReportParam>(GetListParams(internalType).ToDictionary(x => x.ParamType,y => y));
		}

		///<summary>Returns the list of params that correspond to a given internal report type. Returns a new list untethered to class fields.</summary>
		public List<IReportParam> GetListParams(InternalReportType internalType) {
			// Each call builds new param objects, and every DateTime default is computed from
			// DateTime.Today at that moment, so calls on different days give different defaults.
			// The position of each param in its list is the index GetOrderedBindableUI uses for
			// display.
			switch(internalType) {
				case InternalReportType.RpActivePatients:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new SelectableReportParam(ReportParamType.ListBillingTypes,/*isSingleSelection*/ true),
					};
				case InternalReportType.RpAdjSheet:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new SelectableReportParam(ReportParamType.ListAdjTypes,/*isSingleSelection*/true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					};
				// These report types, like the default branch, get no params here, so
				// InitReportParams leaves DictParams empty for them and GetOrderedBindableUI
				// returns no items.
				case InternalReportType.RpAging:
				case InternalReportType.RpBirthday:
				case InternalReportType.RpCustomAging:
				case InternalReportType.RpInsAging:
				case InternalReportType.RpOutstandingIns:
				case InternalReportType.RpPayPlan:
				case InternalReportType.RpPaySheet:
				case InternalReportType.RpDPPOvercharged:
				case InternalReportType.RpProcOverpaid:
				case InternalReportType.RpProcCodes:
				case InternalReportType.RpReceivablesBreakdown:
				case InternalReportType.RpRouting:
				case InternalReportType.RpServiceDateView:
				case InternalReportType.RpTreatmentFinder:
				case InternalReportType.RpUnearnedIncome:
				case InternalReportType.RpUnfinalizedInsPay:
					return new List<IReportParam>();
				// Both dates default to tomorrow rather than today.
				case InternalReportType.RpAppointments:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today.AddDays(1)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today.AddDays(1)),
						new ReportParam<bool>(ReportParamType.ShowRecall,/*defaultValue*/false),
						new ReportParam<bool>(ReportParamType.ShowNewPat,/*defaultValue*/false),
						new ReportParam<bool>(ReportParamType.IsShowASAP,/*defaultValue*/false),
						new ReportParam<bool>(ReportParamType.ShowNoteAppts,/*defaultValue*/false),
						new ReportParam<bool>(ReportParamType.ShowExistingPat,/*defaultValue*/false),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new SelectableReportParam(ReportParamType.SortBy,/*isSingleSelection*/true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					};
				// The three broken-appointment reports share one list. The Tag param records which
				// of the three the list was built for, since the lists are otherwise identical.
				case InternalReportType.RpBrokenAppointmentsByProc:
				case InternalReportType.RpBrokenAppointmentsByAdj:
				case InternalReportType.RpBrokenAppointmentsByStatus:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/false),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new SelectableReportParam(ReportParamType.RpBrokenAppointmentsByProcListOptions,/*isSingleSelection*/false),
						new ReportParam<InternalReportType>(ReportParamType.Tag,internalType),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					};
				// The window defaults to seven days before today through today.
				case InternalReportType.RpClaimNotSent:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today.AddDays(-7)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new SelectableReportParam(ReportParamType.ClaimStatusFilter,/*isSingleSelection*/true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					};
				// From is the first of the current month. To adds one month to that and steps back
				// one day, giving the last day of the current month, such as the 30th in a 30-day
				// month.
				case InternalReportType.RpCapitation:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddMonths(1).AddDays(-1)),
						new ReportParam<string>(ReportParamType.TextCarrier,"",/*canBeNull*/true),
						new ReportLogicParam<bool>(ReportParamType.IsMedicalOrClinic),
					};
				// The year is stored as text, not as a number or date.
				case InternalReportType.RpDentalSealantMeasure:
					return new List<IReportParam>()
					{
						new ReportParam<string>(ReportParamType.StringEndYear,DateTime.Today.Year.ToString(),/*canBeNull*/false)
					};
				case InternalReportType.RpNewPatients:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddMonths(1).AddDays(-1)),
						new ReportParam<bool>(ReportParamType.IncludeAddress,false),
						new ReportParam<bool>(ReportParamType.ExcludeNoProd,false),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/true),
					};
				// Both dates are locked to today. The ShowClinicInfo delegate calls
				// IsClinicsEnabled on this instance, so whenever the param invokes it, it reads
				// the current IsClinicsEnabled entry in DictParams, including a value merged in
				// after this list was built.
				case InternalReportType.RpProdIncDay:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today,/*isLock*/true),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today,/*isLock*/true),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/false,/*isLock*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new ReportParam<bool>(ReportParamType.ShowClinicBreakdown,/*defaultValue*/false,/*isLock*/true),
						new ReportParam<bool>(ReportParamType.ShowClinicInfo,/*defaultValue*/false,/*isLock*/false,() => !IsClinicsEnabled()),
						new ReportParam<bool>(ReportParamType.IncludeUnearned,/*defaultValue*/true,/*isLock*/true),
						new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,/*isSingleSelection*/false,/*isLock*/true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					};
				case InternalReportType.RpProdIncYesterday:
					// On a Monday the date goes back three days to the previous Friday; on any
					// other day it goes back one day, so a Sunday run gives Saturday.
					DateTime date=DateTime.Today.AddDays(-1);
					if(DateTime.Today.DayOfWeek==DayOfWeek.Monday) {
						date=DateTime.Today.AddDays(-3);
					}
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,date,/*isLock*/true),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,date,/*isLock*/true),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/false,/*isLock*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new ReportParam<bool>(ReportParamType.ShowClinicBreakdown,/*defaultValue*/false,/*isLock*/true),
						new ReportParam<bool>(ReportParamType.ShowClinicInfo,/*defaultValue*/false,/*isLock*/false,() => !IsClinicsEnabled()),
						new ReportParam<bool>(ReportParamType.IncludeUnearned,/*defaultValue*/true,/*isLock*/true),
						new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,/*isSingleSelection*/false,/*isLock*/true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					};
				// To takes the first of next month, whose year rolls forward when today is in
				// December, and steps back one day to the last day of the current month.
				case InternalReportType.RpProdIncMonth:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1),/*isLock*/true),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.AddMonths(1).Year,DateTime.Today.AddMonths(1).Month,1).AddDays(-1),/*isLock*/true),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/false,/*isLock*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new ReportParam<bool>(ReportParamType.IncludeUnearned,/*defaultValue*/true,/*isLock*/true),
						new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,/*isSingleSelection*/false,/*isLock*/true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					};
				// From is the first of the previous month, using that month's own year, so a
				// January run gives December of the year before. To is the day before the first of
				// this month.
				case InternalReportType.RpProdIncLastMonth:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.AddMonths(-1).Year,DateTime.Today.AddMonths(-1).Month,1),/*isLock*/true),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddDays(-1),/*isLock*/true),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/false,/*isLock*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new ReportParam<bool>(ReportParamType.IncludeUnearned,/*defaultValue*/true,/*isLock*/true),
						new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,/*isSingleSelection*/false,/*isLock*/true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					};
				// Covers the whole calendar year of today, first day to last, with both dates
				// locked.
				case InternalReportType.RpProdIncThisYear:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,1,1),/*isLock*/true),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,12,31),/*isLock*/true),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/false,/*isLock*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new ReportParam<bool>(ReportParamType.IncludeUnearned,/*defaultValue*/true,/*isLock*/true),
						new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,/*isSingleSelection*/false,/*isLock*/true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					};
				// Unlike the fixed-period production reports above, no isLock argument is passed
				// here, and providers and the PPO write-off option use single selection.
				case InternalReportType.RpProdIncMoreOptions:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new SelectableReportParam(ReportParamType.ReportType,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new ReportParam<bool>(ReportParamType.ShowClinicBreakdown,/*defaultValue*/false,/*isLock*/false,() => !IsClinicsEnabled()),//true if clinics is off.
						new ReportParam<bool>(ReportParamType.ShowClinicInfo,/*defaultValue*/false,/*isLock*/false,() => !IsClinicsEnabled()),//true if clinics is off.
						new ReportParam<bool>(ReportParamType.IncludeUnearned,/*defaultValue*/false),
						new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,/*isSingleSelection*/true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					};
				// To is built with DaysInMonth, so it is the last day of the current month,
				// including the 29th of a leap-year February.
				case InternalReportType.RpProdGoal:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,DateTime.DaysInMonth(DateTime.Today.Year,DateTime.Today.Month))),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/true),
						new ReportParam<bool>(ReportParamType.ShowClinicBreakdown,/*defaultValue*/false,/*isLock*/false,() => !IsClinicsEnabled()),//true if clinics is off.
						new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,/*isSingleSelection*/true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					};
				case InternalReportType.RpWriteoffSheet:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
						new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,/*isSingleSelection*/true),
					};
				// From is the first of this month moved back one month, which is the first of the
				// previous month. To is the last day of the previous month. The two treatment plan
				// reports below use the same window.
				case InternalReportType.RpPPOwriteoff:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddMonths(-1)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddDays(-1)),
						new SelectableReportParam(ReportParamType.IsIndividual,/*isSingleSelection*/true),
						new ReportParam<string>(ReportParamType.TextCarrier,""),
						new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,/*isSingleSelection*/true),
					};
				case InternalReportType.RpDiscountPlan:
					return new List<IReportParam>()
					{
						new ReportParam<string>(ReportParamType.DiscountPlanDescription,""),
					};
				// FinanceChargeAdjustmentType is a long-valued logic param, which the long branch
				// of MergeSelectableReportParams fills in.
				case InternalReportType.RpFinanceCharge:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new ReportLogicParam<long>(ReportParamType.FinanceChargeAdjustmentType),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/false),
						new SelectableReportParam(ReportParamType.ListBillingTypes,/*isSingleSelection*/false),
					};
				case InternalReportType.RpProcNotBilledIns:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new ReportParam<bool>(ReportParamType.ShowProcsBeforeInsAdded,/*defaultValue*/false),
						new ReportParam<bool>(ReportParamType.IncludeMedicalProcs,/*defaultValue*/false),
						new ReportParam<bool>(ReportParamType.ShowProcsInProcess,/*defaultValue*/false),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
					};
				case InternalReportType.RpPatPortionUncollected:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
					};
				// AddMonths(-1) keeps the day of the month, clipped to the length of the earlier
				// month, so a run on the 31st after a 30-day month starts on the 30th.
				case InternalReportType.RpInsOverpaid:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today.AddMonths(-1)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new SelectableReportParam(ReportParamType.GroupByProc,/*isSingleSelection*/true),
					};
				case InternalReportType.RpTreatPlanPresentationStatistics:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddMonths(-1)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddDays(-1)),
						new SelectableReportParam(ReportParamType.IsFirstPresented,/*isSingleSelection*/true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
						new SelectableReportParam(ReportParamType.IsPresenter,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.IsGrossProduction,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ListUserNums,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
					};
				case InternalReportType.RpPresentedTreatmentProduction:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddMonths(-1)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddDays(-1)),
						new SelectableReportParam(ReportParamType.IsDetailed,/*isSingleSelection*/true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
						new SelectableReportParam(ReportParamType.IsFirstPresented,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.IsPresenter,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ListUserNums,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
					};
				case InternalReportType.RpHiddenPaySplits:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today.AddMonths(-1)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ListHiddenUnearnedTypeDefNums,/*isSingleSelection*/true),
					};
				case InternalReportType.RpInsCo:
					return new List<IReportParam>()
					{
						new ReportParam<string>(ReportParamType.TextCarrier,"")
					};
				case InternalReportType.RpPrescriptions:
					return new List<IReportParam>()
					{
						new SelectableReportParam(ReportParamType.IsPatientMode,/*isSingleSelection*/true),
						new ReportParam<string>(ReportParamType.TextPatientDrug,"")
					};
				// UseInternationalToothNumbers is an int logic param, which the int branch of
				// MergeSelectableReportParams fills in.
				case InternalReportType.RpProcNote:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new ReportLogicParam<bool>(ReportParamType.IsIncludeNoNotes),
						new ReportLogicParam<bool>(ReportParamType.IsIncludeUnsignedNotes),
						new ReportLogicParam<int>(ReportParamType.UseInternationalToothNumbers),
						new SelectableReportParam(ReportParamType.GroupBy,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/true),
						new ReportLogicParam<bool>(ReportParamType.IsMedicalOrClinic),
					};
				case InternalReportType.RpReferralAnalysis:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,DateTime.DaysInMonth(DateTime.Today.Year,DateTime.Today.Month))),
						new ReportParam<bool>(ReportParamType.HasAddress,false),
						new ReportParam<bool>(ReportParamType.IsNewPatOnly,false),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/true),
					};
				case InternalReportType.RpProcSheet:
					return new List<IReportParam>()
					{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new ReportParam<string>(ReportParamType.ProcCode,""),
						new SelectableReportParam(ReportParamType.ListClinicNums,/*isSingleSelection*/false),
						new SelectableReportParam(ReportParamType.ListProvNums,/*isSingleSelection*/true),
						new SelectableReportParam(ReportParamType.ProcedureGrouping,/*isSingleSelection*/true),
						new ReportLogicParam<bool>(ReportParamType.IsMedicalOrClinic),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					};
				// Any report type not listed above gets an empty list, the same as the grouped
				// cases earlier.
				default:
					return new List<IReportParam>();
			}
		}

		/// <summary>
		/// Reads the IsClinicsEnabled logic param from whichever dictionary DictParams holds now. A
		/// missing entry, or one of another type, reads as false.
		/// </summary>
		private bool IsClinicsEnabled() {
			if(DictParams.TryGetValue(ReportParamType.IsClinicsEnabled,out IReportParam iParamCliEnabled)
				&& iParamCliEnabled is ReportLogicParam<bool> isClinicEnabledParam)
			{
				return isClinicEnabledParam.Value;
			}
			return false;
		}

		///<summary>Gets the report param controls with their order enforced. Use funcToBindable to convert your ReportParam into your libs type of generic display item.</summary>
		public List<T> GetOrderedBindableUI<T>(InternalReportType internalType,Func<KeyValuePair<ReportParamType,IReportParam>,T> funcToBindable) {
			// The list starts as DictParams.Count default placeholders so that Insert at any index
			// from the ordered list, which for the same report type is below that count, stays
			// within range. The placeholders are filtered out at the end.
			List<T> listBindables=Enumerable.Repeat(default(T),DictParams.Count).ToList();
			// A fresh list for internalType supplies only positions. internalType has to match the
			// type DictParams was built with, because a key missing from this list gives index -1,
			// which Insert rejects with ArgumentOutOfRangeException.
			List<IReportParam> listOrderedParams=GetListParams(internalType);
			foreach(KeyValuePair<ReportParamType,IReportParam> kvp in DictParams) {
				// Because of this skip, options have to be merged in by
				// MergeSelectableReportParams before this call for a selectable param to appear at
				// all.
				if(kvp.Value is SelectableReportParam selectableParam && selectableParam.ListAllOptions.Count==0) {//Selectable params with no options are excluded from the UI.
					continue;
				}
				int index=listOrderedParams.FindIndex(x => x.ParamType==kvp.Key);
				// Insert shifts later items right instead of overwriting a slot, so the list grows
				// by one for each param kept.
				listBindables.Insert(index,funcToBindable(kvp));
			}
			// Drops the leftover placeholders and any item that funcToBindable returned as null.
			return listBindables.Where(x => x!=null).ToList();
		}

		///<summary>Merges the values within a transient dictionary of server-driven values into the ReportParams already existing within this class.
		///Both dictionaries must contain the same key ReportParamType values or else this function will have no effect.</summary>
		public void MergeSelectableReportParams(ConcurrentDictionary<ReportParamType,IReportParam> dictParams) {
			// Walks the incoming dictionary. Entries whose key is absent here are skipped, so the
			// merge never adds params; it only updates existing ones in place, which is visible
			// through any reference already held to them.
			foreach(KeyValuePair<ReportParamType,IReportParam> kvp in dictParams) {
				if(!DictParams.TryGetValue(kvp.Key,out IReportParam baseParam)) {
					continue;
				}
				// For selectable params, only the option list and the selection mode are taken.
				// ListSelectedOptions on the existing param is left as it was.
				if(baseParam is SelectableReportParam baseSelParam
					&& kvp.Value is SelectableReportParam mergeSelParam)
				{
					baseSelParam.ListAllOptions=mergeSelParam.ListAllOptions;
					baseSelParam.IsSingleSelection=mergeSelParam.IsSingleSelection;
					continue;
				}
				// Logic params are matched by exact value type: bool, long and int are handled. A
				// pair whose types differ, or any other kind such as ReportParam<DateTime>, is
				// left unchanged.
				if(baseParam is ReportLogicParam<bool> boolBaseParam
					&& kvp.Value is ReportLogicParam<bool> boolMergeParam)
				{
					// Updating the IsClinicsEnabled entry here changes what IsClinicsEnabled
					// returns, and with it the ShowClinicInfo and ShowClinicBreakdown delegates
					// built in GetListParams.
					boolBaseParam.Value=boolMergeParam.Value;
					continue;
				}
				if(baseParam is ReportLogicParam<long> longBaseParam
					&& kvp.Value is ReportLogicParam<long> longMergeParam)
				{
					longBaseParam.Value=longMergeParam.Value;
					continue;
				}
				// Last type checked; an entry that matched none of the branches falls through to
				// the next incoming key without any change.
				if(baseParam is ReportLogicParam<int> intBaseParam
					&& kvp.Value is ReportLogicParam<int> intMergeParam)
				{
					intBaseParam.Value=intMergeParam.Value;
					continue;
				}
			}
		}
	}
}
