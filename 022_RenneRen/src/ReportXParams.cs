/*
 * Holds the parameter set for one internal report in a concurrent dictionary keyed by parameter
 * type, and provides typed lookups over it. InitReportParams fills the dictionary from
 * GetListParams. For each report type, that list fixes which parameters exist, their display order
 * and date defaults computed from today's date. MergeSelectableReportParams then copies options
 * and logic values from another dictionary into the matching entries. GetOrderedBindableUI turns
 * the entries into UI items placed by their position in the default list. Several defaults hold
 * delegates that read the IsClinicsEnabled entry from the dictionary when invoked, so a merged
 * value changes their outcome.
 */
using DorraRex.Assets.ReportX.Models;
using DorraRex.Models;
using DorraRex.Models.Binding;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using WeldaNex;
using Bitmap = System.Drawing.Bitmap;

namespace RenneRen {
	public partial class ReportXParams {
		///<Summary>Params used in the report process.</Summary>
		public ConcurrentDictionary<ReportParamType, IReportParam> DictParams { get; set; } = new ConcurrentDictionary<ReportParamType, IReportParam>();

		/// <summary>
		/// Looks up key and casts the entry to T, treating a missing key and an entry of another
		/// parameter class alike. With doThrowException true (the default) both cases throw an
		/// XamException flagged as DoNotLog. A false return is therefore reached only when
		/// doThrowException is false.
		/// </summary>
		public bool TryGetParam<T>(ReportParamType key,out T value,bool doThrowException=true) where T:IReportParam{
			value = default;
			// The pattern match fails when the stored entry is a different parameter class, for
			// example asking for a ReportParam<DateTime> under a key that holds a
			// SelectableReportParam; value then stays at its default.
			if(DictParams.TryGetValue(key,out IReportParam reportParam)
				&& reportParam is T t) 
			{
				value=t;
			}
			if(value==null && doThrowException) {
				throw new XamException($"Param could not be found: {key}",EServiceLogEnumX.eServiceAction.DoNotLog,0,0);
			}
			return value!=null;
		}
		
		///<summary>Tries to convert the entire list of selectable keys into a list of longs and skips the -1 for All option.</summary>
		public bool TryGetSelectableListKeys(ReportParamType key,out List<long> listKeys,bool doRemoveAllSelection=true) {
			// Discards the all-selected flag for callers that only need the numeric keys.
			return TryGetSelectableListKeys(key,out listKeys,out bool _,doRemoveAllSelection);
		}
		
		///<summary>Tries to convert the entire list of selectable keys into a list of longs and skips the -1 for All option.</summary>
		public bool TryGetSelectableListKeys(ReportParamType key,out List<long> listKeys,out bool isAllSelected,bool doRemoveAllSelection=true) {
			listKeys=null;
			isAllSelected=false;
			// TryGetParamValue belongs to the other part of this partial class. Keys are produced
			// only when it yields the selected options list; otherwise listKeys stays null and the
			// method returns false.
			if(TryGetParamValue(key,out List<ReportParamOption> listSelectedOptions)) {
				listKeys=listSelectedOptions.Select(x => x.Key).ToList();
				// The flag is taken before any removal, so it survives doRemoveAllSelection.
				// Example: selected keys [-1,3,5] give isAllSelected true and listKeys [3,5]; a
				// lone [-1] gives true and an empty list.
				isAllSelected=listKeys.Any(x => x==-1);
				if(doRemoveAllSelection){
					listKeys.RemoveAll(x => x==-1);
				}
			}

			// An empty list still counts as success, so a true result does not imply there are any
			// keys.
			return listKeys!=null;
		}

		///<Summary>Spin up the params required to run the given report.</Summary>
		public void InitReportParams(InternalReportType internalType) {
			// Replaces the whole dictionary rather than clearing it, so entries and merged options
			// from a previous report are dropped. An unlisted report type yields an empty
			// dictionary. ToDictionary throws ArgumentException if a list repeats a ParamType.
			DictParams=new ConcurrentDictionary<ReportParamType,IReportParam>(
				GetListParams(internalType)
					.ToDictionary(x => x.ParamType,y => y));
		}

		///<Summary>Get all the parameters for a given report.</Summary>
		public List<IReportParam> GetListParams(InternalReportType internalType) {
			// Every call builds new parameter instances and reads DateTime.Today at call time, so
			// the defaults move with the date. The order inside each list matters because
			// GetOrderedBindableUI uses a parameter's position here as its UI position. Where a
			// delegate such as () => !IsClinicsEnabled() is passed, it is not run here; it reads
			// the IsClinicsEnabled entry of DictParams whenever it is later invoked.
			switch(internalType) {
				default:
					return new List<IReportParam>();
				case InternalReportType.RpActivePatients:
					return new List<IReportParam> {
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new SelectableReportParam(ReportParamType.ListProvNums,isAll:true),
						new SelectableReportParam(ReportParamType.ListPatientStatuses),
						new SelectableReportParam(ReportParamType.ListClinicNums),
						new SelectableReportParam(ReportParamType.ListBillingTypes,isAll:true),
					};
				case InternalReportType.RpAdjSheet:
					return new List<IReportParam> {
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new SelectableReportParam(ReportParamType.ListProvNums,isAll:true),
						new SelectableReportParam(ReportParamType.ListClinicNums),
						new SelectableReportParam(ReportParamType.ListAdjTypes,isAll:true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled)
					};
				// Both ends of the range default to tomorrow.
				case InternalReportType.RpAppointments:
					return new List<IReportParam> {
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today.AddDays(1)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today.AddDays(1)),
						new ReportParam<bool>(ReportParamType.ShowRecall),
						new ReportParam<bool>(ReportParamType.ShowNewPat),
						new ReportParam<bool>(ReportParamType.IsShowASAP),
						new ReportParam<bool>(ReportParamType.ShowNoteAppts),
						new ReportParam<bool>(ReportParamType.ShowExistingPat),
						new SelectableReportParam(ReportParamType.ListProvNums,isAll:true),
						new SelectableReportParam(ReportParamType.ListClinicNums),
						new SelectableReportParam(ReportParamType.SortBy,isAll:true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled)
					};
				// The three broken-appointment variants share one parameter set. The Tag parameter
				// carries internalType so the running report can tell which variant was requested.
				case InternalReportType.RpBrokenAppointmentsByAdj:
				case InternalReportType.RpBrokenAppointmentsByStatus:
				case InternalReportType.RpBrokenAppointmentsByProc:
					return new List<IReportParam> {
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new SelectableReportParam(ReportParamType.ListProvNums),
						new SelectableReportParam(ReportParamType.ListClinicNums),
						new SelectableReportParam(ReportParamType.RpBrokenAppointmentsByProcListOptions),
						new ReportParam<InternalReportType>(ReportParamType.Tag,internalType),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled)
					};
				// The range spans the past week: run on the 10th, it goes from the 3rd to the
				// 10th.
				case InternalReportType.RpClaimNotSent:
					return new List<IReportParam> {
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today.AddDays(-7)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new SelectableReportParam(ReportParamType.ListClinicNums),
						new SelectableReportParam(ReportParamType.ClaimStatusFilter,isAll:true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled)
					};
				// From is the first of the current month. To is one day before the first of next
				// month, which is this month's last day: in a 30-day month, the 1st through the
				// 30th.
				case InternalReportType.RpCapitation: 
					return new List<IReportParam> {
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddMonths(1).AddDays(-1)),
						new ReportParam<string>(ReportParamType.TextCarrier,"",false,null,true),
						new ReportLogicParam<bool>(ReportParamType.IsMedicalOrClinic)
					};
				case InternalReportType.RpNewPatients:
					return new List<IReportParam> {
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1)),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddMonths(1).AddDays(-1)),
						new ReportParam<bool>(ReportParamType.IncludeAddress),
						new ReportParam<bool>(ReportParamType.ExcludeNoProd),
						new SelectableReportParam(ReportParamType.ListProvNums,isAll:true),
					};
				case InternalReportType.RpProdIncDay:
					return new List<IReportParam>{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today,true),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today,true),
						new SelectableReportParam(ReportParamType.ListProvNums,false,true),
						new SelectableReportParam(ReportParamType.ListClinicNums),
						new ReportParam<bool>(ReportParamType.ShowClinicBreakdown,false,true),
						new ReportParam<bool>(ReportParamType.ShowClinicInfo,false,false,() => !IsClinicsEnabled()),
						new ReportParam<bool>(ReportParamType.IncludeUnearned,true,true),
						new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,false,true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled)
					};
				// When run on a Monday, x steps back three days to the preceding Friday, skipping
				// the weekend. Any other day uses the previous calendar day, so a Sunday run gives
				// Saturday.
				case InternalReportType.RpProdIncYesterday: 
					var x = DateTime.Today.AddDays(-1);
					if(DateTime.Today.DayOfWeek==DayOfWeek.Monday){
						x=DateTime.Today.AddDays(-3);
					}
					return new List<IReportParam>{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,x,true),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,x,true),
						new SelectableReportParam(ReportParamType.ListProvNums,false,true),
						new SelectableReportParam(ReportParamType.ListClinicNums),
						new ReportParam<bool>(ReportParamType.ShowClinicBreakdown,false,true),
						new ReportParam<bool>(ReportParamType.ShowClinicInfo,false,false,() => !IsClinicsEnabled()),
						new ReportParam<bool>(ReportParamType.IncludeUnearned,true,true),
						new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,false,true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					};
				// To is built from next month's year and month, so in December it rolls into
				// January of the next year before stepping back one day to the 31st.
				case InternalReportType.RpProdIncMonth: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1),true),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.AddMonths(1).Year,DateTime.Today.AddMonths(1).Month,1).AddDays(-1),true),
					new SelectableReportParam(ReportParamType.ListProvNums,false,true),
					new SelectableReportParam(ReportParamType.ListClinicNums),
					new ReportParam<bool>(ReportParamType.IncludeUnearned,true,true),
					new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,false,true),
					new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
				};
				// AddMonths(-1) supplies both the year and the month, so a January run starts on
				// the first of December of the previous year. To is the day before the first of
				// this month, which is the previous month's last day.
				case InternalReportType.RpProdIncLastMonth: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.AddMonths(-1).Year,DateTime.Today.AddMonths(-1).Month,1),true),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddDays(-1),true),
					new SelectableReportParam(ReportParamType.ListProvNums,false,true),
					new SelectableReportParam(ReportParamType.ListClinicNums),
					new ReportParam<bool>(ReportParamType.IncludeUnearned,true,true),
					new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,false,true),
					new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
				};
				// Covers the whole calendar year, including days not yet reached.
				case InternalReportType.RpProdIncThisYear: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,1,1),true),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,12,31),true),
					new SelectableReportParam(ReportParamType.ListProvNums,false,true),
					new SelectableReportParam(ReportParamType.ListClinicNums),
					new ReportParam<bool>(ReportParamType.IncludeUnearned,true,true),
					new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,false,true),
					new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
				};
				case InternalReportType.RpProdIncMoreOptions:
					return new List<IReportParam>{
						new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
						new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
						new SelectableReportParam(ReportParamType.ReportType,isAll:true),
						new SelectableReportParam(ReportParamType.ListProvNums,isAll:true),
						new SelectableReportParam(ReportParamType.ListClinicNums),
						new ReportParam<bool>(ReportParamType.ShowClinicBreakdown,false,false,() => !IsClinicsEnabled()),
						new ReportParam<bool>(ReportParamType.ShowClinicInfo,false,false,() => !IsClinicsEnabled()),
						new ReportParam<bool>(ReportParamType.IncludeUnearned),
						new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,isAll:true),
						new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled)
					};
				// DaysInMonth gives the last day directly; this is the same date as the first of
				// next month minus one day used elsewhere.
				case InternalReportType.RpProdGoal: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1)),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,DateTime.DaysInMonth(DateTime.Today.Year,DateTime.Today.Month))),
					new SelectableReportParam(ReportParamType.ListProvNums,isAll:true),
					new SelectableReportParam(ReportParamType.ListClinicNums,isAll:true),
					new ReportParam<bool>(ReportParamType.ShowClinicBreakdown,false,false,() => !IsClinicsEnabled()),
					new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,isAll:true),
					new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled)
				};
				case InternalReportType.RpWriteoffSheet: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
					new SelectableReportParam(ReportParamType.ListProvNums,isAll:true),
					new SelectableReportParam(ReportParamType.ListClinicNums),
					new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,isAll:true)
				};
				// From is the first of the previous month and To is its last day, so the range is
				// one complete prior month whatever today's day is.
				case InternalReportType.RpPPOwriteoff: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddMonths(-1)),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddDays(-1)),
					new SelectableReportParam(ReportParamType.IsIndividual,isAll:true),
					new ReportParam<string>(ReportParamType.TextCarrier,""),
					new SelectableReportParam(ReportParamType.PPOWriteoffDateCalc,isAll:true)
				};
				case InternalReportType.RpDiscountPlan: return new List<IReportParam>{
					new ReportParam<string>(ReportParamType.DiscountPlanDescription,"")
				};
				case InternalReportType.RpFinanceCharge: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
					new ReportLogicParam<long>(ReportParamType.FinanceChargeAdjustmentType),
					new SelectableReportParam(ReportParamType.ListProvNums),
					new SelectableReportParam(ReportParamType.ListBillingTypes)
				};
				// The calendar year is stored as text, not as a number or a date.
				case InternalReportType.RpDentalSealantMeasure: return new List<IReportParam>{
					new ReportParam<string>(ReportParamType.DakotaCalendarYear,DateTime.Today.Year.ToString())
				};
				case InternalReportType.RpProcNotBilledIns: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
					new ReportParam<bool>(ReportParamType.ShowProcsBeforeInsAdded),
					new ReportParam<bool>(ReportParamType.IncludeMedicalProcs),
					new ReportParam<bool>(ReportParamType.ShowProcsInProcess),
					new SelectableReportParam(ReportParamType.ListClinicNums)
				};
				case InternalReportType.RpPatPortionUncollected: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
					new SelectableReportParam(ReportParamType.ListClinicNums)
				};
				// Starts the same day one month back. AddMonths clamps to the shorter month, so a
				// run on the 31st whose previous month has 30 days starts on that month's 30th.
				case InternalReportType.RpInsOverpaid: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today.AddMonths(-1)),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
					new SelectableReportParam(ReportParamType.ListClinicNums),
					new SelectableReportParam(ReportParamType.GroupByProc,isAll:true)
				};
				// Uses the same complete-previous-month range as the PPO write-off case.
				case InternalReportType.RpTreatPlanPresentationStatistics: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddMonths(-1)),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddDays(-1)),
					new SelectableReportParam(ReportParamType.IsFirstPresented, isAll: true),
					new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					new SelectableReportParam(ReportParamType.IsPresenter, isAll: true),
					new SelectableReportParam(ReportParamType.IsGrossProduction, isAll: true),
					new SelectableReportParam(ReportParamType.ListUserNums, isAll: true),
					new SelectableReportParam(ReportParamType.ListClinicNums)					
				};
				case InternalReportType.RpPresentedTreatmentProduction: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddMonths(-1)),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1).AddDays(-1)),
					new SelectableReportParam(ReportParamType.IsDetailed, isAll: true),
					new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					new SelectableReportParam(ReportParamType.IsFirstPresented, isAll: true),
					new SelectableReportParam(ReportParamType.IsPresenter, isAll: true),
					new SelectableReportParam(ReportParamType.ListUserNums, isAll: true),
					new SelectableReportParam(ReportParamType.ListClinicNums)
				};
				case InternalReportType.RpHiddenPaySplits: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today.AddMonths(-1)),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
					new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled),
					new SelectableReportParam(ReportParamType.ListClinicNums),
					new SelectableReportParam(ReportParamType.ListProvNums,true),
					new SelectableReportParam(ReportParamType.ListHiddenUnearnedTypeDefNums,true)
				};
				case InternalReportType.RpInsCo: return new List<IReportParam>{
					new ReportParam<string>(ReportParamType.TextCarrier,"")
				};
				case InternalReportType.RpPrescriptions: return new List<IReportParam>{
					new SelectableReportParam(ReportParamType.IsPatientMode,isAll:true),
					new ReportParam<string>(ReportParamType.TextPatientDrug,"")
				};
				// International tooth numbering is carried as an int logic value, not a bool.
				case InternalReportType.RpProcNote: return new List<IReportParam> {
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom, DateTime.Today),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo, DateTime.Today),
					new ReportLogicParam<bool>(ReportParamType.IsIncludeNoNotes),
					new ReportLogicParam<bool>(ReportParamType.IsIncludeUnsignedNotes),
					new ReportLogicParam<int>(ReportParamType.UseInternationalToothNumbers),
					new SelectableReportParam(ReportParamType.GroupBy, isAll: true),
					new SelectableReportParam(ReportParamType.ListClinicNums),
					new SelectableReportParam(ReportParamType.ListProvNums, isAll: true),
					new ReportLogicParam<bool>(ReportParamType.IsMedicalOrClinic)
				};
				case InternalReportType.RpReferralAnalysis: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,new DateTime(DateTime.Today.Year,DateTime.Today.Month,1)),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,new DateTime(DateTime.Today.Year,DateTime.Today.Month,DateTime.DaysInMonth(DateTime.Today.Year,DateTime.Today.Month))),
					new ReportParam<bool>(ReportParamType.HasAddress),
					new ReportParam<bool>(ReportParamType.IsNewPatOnly),
					new SelectableReportParam(ReportParamType.ListProvNums,isAll:true)
				};
				case InternalReportType.RpProcSheet: return new List<IReportParam>{
					new ReportParam<DateTime>(ReportParamType.DateTimeFrom,DateTime.Today),
					new ReportParam<DateTime>(ReportParamType.DateTimeTo,DateTime.Today),
					new ReportParam<string>(ReportParamType.ProcCode,""),
					new SelectableReportParam(ReportParamType.ListClinicNums),
					new SelectableReportParam(ReportParamType.ListProvNums,isAll:true),
					new SelectableReportParam(ReportParamType.ProcedureGrouping,isAll:true),
					new ReportLogicParam<bool>(ReportParamType.IsMedicalOrClinic),
					new ReportLogicParam<bool>(ReportParamType.IsClinicsEnabled)
				};
			}
		}

		/// <summary>
		/// Reads the IsClinicsEnabled entry of the current dictionary on each call. It returns
		/// false when the entry is missing or holds anything other than a
		/// ReportLogicParam&lt;bool&gt;.
		/// </summary>
		private bool IsClinicsEnabled() {
			if(DictParams.TryGetValue(ReportParamType.IsClinicsEnabled,out IReportParam reportParam)) {
				if(reportParam is ReportLogicParam<bool> paramLogic) {
					return paramLogic.Value;
				}
			}

			return false;
		}

		///<Summary>Filter out selectable params without options and get an ordered bindable list for rendering.</Summary>
		public List<T> GetOrderedBindableUI<T>(InternalReportType internalType,Func<KeyValuePair<ReportParamType,IReportParam>,T> funcToBindable) {
			// Pre-fills the list with one default(T) placeholder per entry, so inserting at a
			// default-list index stays in range even before earlier positions are filled. Insert
			// pushes placeholders right and the final filter drops them. Example: defaults [A,B,C]
			// enumerated as C,A,B give [_,_,C,_], then [A,_,_,C,_], then [A,B,_,_,C,_], filtered
			// to [A,B,C].
			List<T> retVal = Enumerable.Repeat(default(T),DictParams.Count).ToList();

			// A fresh default list for the same report type supplies the positions. internalType
			// should match the one passed to InitReportParams so every key can be found.
			List<IReportParam> listDefaults = GetListParams(internalType);

			foreach(KeyValuePair<ReportParamType, IReportParam> kvp in DictParams) {
				// A selectable parameter whose options list is empty produces no UI item at all.
				if(kvp.Value is SelectableReportParam selectableCast && (!selectableCast.ListAllOptions.Any())) {
					continue;
				}
				// FindIndex returns -1 for a key absent from the defaults, and Insert then throws
				// ArgumentOutOfRangeException.
				int index = listDefaults.FindIndex(x => x.ParamType==kvp.Key);
				retVal.Insert(index,funcToBindable(kvp));
			}

			// The filter compares against null, so it removes the placeholders when default(T) is
			// null.
			return retVal.Where(x => x!=null).ToList();
		}

		/// <summary>Merges the logic and options from a provided dictionary into DictParams.</summary>
		public void MergeSelectableReportParams(ConcurrentDictionary<ReportParamType,IReportParam> dictParams) {
			// Only keys already in DictParams are updated. Extra keys in the incoming dictionary
			// are ignored, and no entries are added or removed.
			foreach (var kvObj in dictParams) {
				if(DictParams.TryGetValue(kvObj.Key,out IReportParam thisParam)) {
					// For selectable parameters, only the options list and the single-selection
					// flag are assigned from the incoming entry.
					if(thisParam is SelectableReportParam selParamThis && kvObj.Value is SelectableReportParam selParamOther) {
						selParamThis.ListAllOptions=selParamOther.ListAllOptions;
						selParamThis.IsSingleSelection=selParamOther.IsSingleSelection;
					}
					else if(thisParam is ReportLogicParam<bool> logicParamBool && kvObj.Value is ReportLogicParam<bool> otherParamBool) {
						logicParamBool.Value=otherParamBool.Value;
					}
					else if(thisParam is ReportLogicParam<long> logicParamLong && kvObj.Value is ReportLogicParam<long> otherParamLong) {
						logicParamLong.Value=otherParamLong.Value;
					}
					else if(thisParam is ReportLogicParam<int> logicParamInt && kvObj.Value is ReportLogicParam<int> otherParamInt) {
						logicParamInt.Value=otherParamInt.Value;
					}
				}
			}
		}
	}
}
