/*
 * Fakes the treatment plan service for unit tests, keeping procedures, priority definitions, plans
 * and plan attachments in static in-memory lists. ResetDefaults seeds that data and assigns a
 * lambda to each static delegate, and every ITreatmentPlan method forwards to its delegate, so a
 * test can replace one behavior and keep the rest. GetModuleData builds the
 * TreatmentPlanModuleDataX snapshot kept in Inst. The status, delete and synch delegates change
 * the shared lists and then reload through GetModuleData, while several others edit Inst directly.
 * Added or removed attachments stay in Inst until SynchModuleData writes them back, so a test
 * should call ResetDefaults and load module data before editing.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;

using RenneRen;

using System;
using System.Collections.Generic;

using System.Linq;

using System.Threading.Tasks;
using System.Drawing;

namespace UnitTests.PritaVia {
	public class TreatmentPlanMock:ITreatmentPlan {
		/// <summary>
		/// These stay null until ResetDefaults runs, and invoking a null delegate throws a
		/// NullReferenceException, so every interface method depends on that call.
		/// </summary>
		public static Func<List<ProcedureX> , TreatmentPlanModuleDataX> AttachProcsToPlanMock = null;
		public static Func<TreatPlanStatusX , Task<TreatmentPlanModuleDataX>> ChangePlanStatusMock = null;
		public static Func<long , long , TreatmentPlanModuleDataX> ChangeProcPriorityMock = null;
		public static Func<long , TreatmentPlanModuleDataX> CreateNewTreatmentPlanMock = null;
		public static Func<long , TreatmentPlanX , Task<TreatmentPlanModuleDataX>> DeleteTreatmentPlanMock = null;
		public static Func<long , TreatmentPlanX , Task<TreatmentPlanModuleDataX>> GetModuleDataMock = null;
		public static Func<long , TreatmentPlanModuleDataX> GetModuleDataInstMock = null;
		public static Func<long , List<TreatmentPlanX> , Task<List<TreatmentPlanX>>> GetTreatmentPlanPDFSMock = null;
		public static Func<long , Task<TreatmentPlanModuleDataX>> SynchModuleDataMock = null;

		/// <summary>
		/// Numbers attachments made by AttachProcsToPlan; it is only ever incremented, never reset
		/// by ResetDefaults or InitMock.
		/// </summary>
		static long uniqueKey = 4;

		/// <summary>
		/// Patient the seeded lists belong to; GetModuleData reseeds everything when a different
		/// patient is requested.
		/// </summary>
		static long _patNum;

		static TreatmentPlanModuleDataX _inst;

		/// <summary>
		/// Snapshot of the last module data load; only GetModuleData and this setter assign it, and
		/// ResetDefaults leaves it as it was.
		/// </summary>
		public static TreatmentPlanModuleDataX Inst {
			get {
				return _inst;
			}
			set {
				_inst = value;
			}
		}

		static List<ProcedureX> ListAvailableProcs;

		static List<DefX> ListAvailablePriority;

		static List<TreatmentPlanX> ListTreatPlans;

		static List<TreatPlanAttachX> ListTreatPlanAttachXs;

		/// <summary>
		/// The lambdas call each other through the static fields at call time, so the order of
		/// assignment below does not matter.
		/// </summary>
		public static void ResetDefaults() {
			InitMock();
			// Changes only Inst: a removed attachment drops out of the active list, and the stored
			// list changes only when SynchModuleData runs.
			AttachProcsToPlanMock = listProcsToAttach => {
				Inst.ListActiveProcForTP = listProcsToAttach;
				Inst.ListActiveTreatPlanAttaches.RemoveAll(x => x.TreatPlanNum == Inst?.TreatPlanXSelected.TreatPlanNum && !listProcsToAttach.Exists(y => y.ProcNum == x.ProcNum));
				// New attachments get priority 0, which the seeded "None" definition with DefNum 0
				// matches when rows are built.
				Inst.ListActiveTreatPlanAttaches.AddRange(listProcsToAttach.Where(x=>!Inst.ListActiveTreatPlanAttaches.Exists(y=>y.TreatPlanNum==Inst?.TreatPlanXSelected.TreatPlanNum && y.ProcNum==x.ProcNum)).Select(x => new TreatPlanAttachX {
					TreatPlanAttachNum = uniqueKey++,
					Priority = 0,
					ProcNum = x.ProcNum,
					TreatPlanNum = Inst.TreatPlanXSelected.TreatPlanNum
				}));
				return Inst;
			};
			ChangePlanStatusMock = tPStatus => {
				if(Inst.TreatPlanXSelected == null) {
					return Task.FromResult(Inst);
				}
				if(tPStatus == TreatPlanStatusX.Active) {//We are setting the currently selected plan to be active.
					string inactivePlan = "Inactive Treatment Plan";
					string activePlan = "Active Treatment Plan";
					Inst.TreatPlanXSelected.TPStatus = tPStatus;
					// This is null when the selection is not stored, and then every stored plan
					// counts as "other" and is demoted below.
					TreatmentPlanX treatmentPlan = ListTreatPlans.FirstOrDefault(x => x.TreatPlanNum == Inst.TreatPlanXSelected.TreatPlanNum);
					// Only the default headings are swapped; a plan with a custom heading keeps it
					// while its status still changes.
					ListTreatPlans.FindAll(x => x.Heading == activePlan && x != treatmentPlan).ForEach(x => x.Heading = inactivePlan);
					ListTreatPlans.FindAll(x => x.TPStatus == TreatPlanStatusX.Active && x != treatmentPlan).ForEach(x => x.TPStatus = TreatPlanStatusX.Inactive);
					ListTreatPlans.FindAll(x => x.Heading == inactivePlan && x == treatmentPlan).ForEach(x => x.Heading = activePlan);
					ListTreatPlans.FindAll(x => x == treatmentPlan).ForEach(x => x.TPStatus = TreatPlanStatusX.Active);
					// These lines cover a selection that is a separate object from the stored
					// plan, which the list updates above do not reach.
					if(Inst.TreatPlanXSelected.Heading == inactivePlan) {
						Inst.TreatPlanXSelected.Heading = activePlan;
					}
					Inst.TreatPlanXSelected.TPStatus = TreatPlanStatusX.Active;
				}
				else if(tPStatus == TreatPlanStatusX.Saved) {
					// Saving leaves the selected plan as it is and adds a timestamped copy with
					// the Saved status. The copy's number is the highest plan number plus one, so with the
					// two seeded plans the first copy gets 3.
					TreatmentPlanX treatPlanArchived = Inst.TreatPlanXSelected.GetDeepCopy();
					treatPlanArchived.TreatPlanNum = Inst.ListTreatPlans.Select(x => x.TreatPlanNum).DefaultIfEmpty(0).Max() + 1;
					treatPlanArchived.Heading += (" (Archived - " + DateTime.Now.ToString() + ")");
					treatPlanArchived.TPStatus = tPStatus;
					Inst.ListTreatPlans.Add(treatPlanArchived);
					//make a copy of every treatPlanAttach that was attached to selected TreatmentPlan.
					List<TreatPlanAttachX> listTpAttach = ListTreatPlanAttachXs.FindAll(x => x.TreatPlanNum == Inst.TreatPlanXSelected.TreatPlanNum).Select(x => x.GetDeepCopy()).ToList();
					listTpAttach.ForEach(x => x.TreatPlanNum = treatPlanArchived.TreatPlanNum);
					ListTreatPlanAttachXs.AddRange(listTpAttach);
					// This must come after the copies above, which look up attachments by the old
					// selection's number.
					Inst.TreatPlanXSelected = treatPlanArchived;
					// The saved copy becomes the selection, and the data is reloaded for it.
					return GetModuleDataMock(treatPlanArchived.PatNum, treatPlanArchived);
				}
				else {
					// Other statuses only change the selection; stored plans are left alone.
					Inst.TreatPlanXSelected.TPStatus = tPStatus;
				}
				return GetModuleDataMock(Inst.TreatPlanXSelected.PatNum, Inst.TreatPlanXSelected);
			};
			ChangeProcPriorityMock = (defNum, procNum) => {
				if(Inst.TreatPlanXSelected == null || Inst.TreatPlanXSelected.TPStatus == TreatPlanStatusX.Saved) {
					throw new Exception("Cannot change priority of Procedures on a saved plan");
				}
				// This is the same list object as Inst.ListActiveTreatPlanAttaches, so an
				// attachment added just below is found again further down.
				var listTpAttaches = Inst.ListActiveTreatPlanAttaches;
				TreatPlanAttachX attach = listTpAttaches.FirstOrDefault(x=>x.TreatPlanNum==Inst.TreatPlanXSelected.TreatPlanNum && x.ProcNum==procNum);
				if(attach==null) {
					// A missing attachment is created with no attachment number, stamped with the
					// selection's number, which is 0 for a plan not yet synched.
					Inst.ListActiveTreatPlanAttaches.Add(new TreatPlanAttachX() { TreatPlanNum = Inst.TreatPlanXSelected.TreatPlanNum , ProcNum = procNum, Priority = defNum });
				}
				else {
					attach.Priority = defNum;
				}
				var listProcs = Inst.ListActiveProcForTP;
				ProcedureX proc = listProcs.FirstOrDefault(x => x.ProcNum == procNum);
				if(proc != null) {
					var tPAAttachX = listTpAttaches.FirstOrDefault(x => x.ProcNum == proc.ProcNum);
					// Falls back to -1, which no seeded definition has, so a procedure without an
					// attachment gets an empty priority name. Example: defNum 2 on procedure 4
					// gives "Recommend".
					DefX def = Inst.ListAvailablePriority.FirstOrDefault(x => x.DefNum == (tPAAttachX?.Priority ?? -1));
					proc.PriorityDefName = def?.ItemName ?? "";
				}
				return Inst;
			};
			// The new plan is not added to the stored plans; it only becomes part of them when
			// SynchModuleData gives it a number.
			CreateNewTreatmentPlanMock = (patNum) => {
				Inst.TreatPlanXSelected = new TreatmentPlanX { PatNum = patNum , TPStatus = TreatPlanStatusX.Inactive , TPType = TreatPlanTypeX.Insurance };
				// Clears the lists held by Inst in place, so the stored attachments, which FindAll
				// copied out, are untouched.
				Inst.ListActiveTreatPlanAttaches.Clear();
				Inst.ListActiveProcForTP.Clear();
				Inst.ListTPRowX.Clear();
				Inst.ListProcTps.Clear();
				return Inst;
			};
			DeleteTreatmentPlanMock = (patNum , treatmentPlanX) => {
				// Removes the plan and its attachments from the store, then reloads with no
				// selection.
				ListTreatPlanAttachXs.RemoveAll(x => x.TreatPlanNum == treatmentPlanX.TreatPlanNum);
				ListTreatPlans.RemoveAll(x => x.TreatPlanNum == treatmentPlanX.TreatPlanNum);
				return GetModuleDataMock(patNum, null);
			};
			GetModuleDataMock = (patNum , treatmentPlanX) => {
				// Reseeding wipes all earlier edits, so within one patient the data persists
				// across calls.
				if(_inst==null || _patNum!=patNum) {
					_patNum = patNum;
					InitMock();
				}
				TreatmentPlanModuleDataX retVal = new TreatmentPlanModuleDataX();
				// These three lists are the stored lists themselves, so a plan added to
				// Inst.ListTreatPlans, as the Saved branch does, is stored at once.
				retVal.ListAvailablePriority = ListAvailablePriority;
				retVal.ListProcedures = ListAvailableProcs;
				retVal.ListTreatPlans = ListTreatPlans;
				if(treatmentPlanX!=null) {
					// FindAll makes a new list of the stored attachment objects: priority changes
					// on existing attachments reach the store immediately, while added or removed
					// ones wait for SynchModuleData.
					retVal.ListActiveTreatPlanAttaches = ListTreatPlanAttachXs.FindAll(x => x.TreatPlanNum == treatmentPlanX.TreatPlanNum);
					// A plan that is not stored, for example an unsynched plan with number 0, stays
					// selected as given.
					retVal.TreatPlanXSelected = (ListTreatPlans.FirstOrDefault(x => x.TreatPlanNum == treatmentPlanX.TreatPlanNum) ?? treatmentPlanX);
					// Keeps the order of the available procedures, not the order of the
					// attachments.
					retVal.ListActiveProcForTP = ListAvailableProcs.FindAll(x => retVal.ListActiveTreatPlanAttaches.Exists(y => y.ProcNum == x.ProcNum));
					retVal.ListTPRowX = GetMockRows(retVal.ListActiveProcForTP, retVal.ListActiveTreatPlanAttaches);
					// With no plan given, only the three shared lists are filled.
					retVal.ListProcTps = new List<ProcTPX>();
				}
				Inst = retVal;
				return Task.FromResult(retVal);
			};
			// The patient number is ignored; it returns whatever the last load produced.
			GetModuleDataInstMock = patNum => {
				return Inst;
			};
			GetTreatmentPlanPDFSMock = (patNum , listTreatmentPlans) => {
				Injection.Resolve<IToast>().ShowToastMessage("PDF's not available in demo mode.",ToastLength.Short);
				// Returns one blank plan instead of generated documents.
				return Task.FromResult(new List<TreatmentPlanX> { new TreatmentPlanX() });
			};
			SynchModuleDataMock = (patNum) => {
				if(Inst.TreatPlanXSelected!=null) {
					// Number 0 marks a plan made by CreateNewTreatmentPlan. It is numbered as
					// the highest plan number plus one and stored.
					if(Inst.TreatPlanXSelected.TreatPlanNum==0) {
						Inst.TreatPlanXSelected.TreatPlanNum = ListTreatPlans.Select(x => x.TreatPlanNum).DefaultIfEmpty(0).Max() + 1;
						ListTreatPlans.Add(Inst.TreatPlanXSelected);
					}
					// When the plan was just added above, this is the same object as the
					// selection.
					var treatPlanX = ListTreatPlans.FirstOrDefault(x=>x.TreatPlanNum==Inst.TreatPlanXSelected.TreatPlanNum);
					// True only when the selection was made Active but the stored plan is not.
					// Example: a newly numbered plan is stored as the selection itself, so both
					// statuses match and this is false.
					bool hadSavedStatus = Inst.TreatPlanXSelected.TPStatus==TreatPlanStatusX.Active && !(treatPlanX.TPStatus==TreatPlanStatusX.Active);
					// Only heading and note are copied onto the stored plan.
					treatPlanX.Heading = Inst.TreatPlanXSelected.Heading;
					treatPlanX.Note = Inst.TreatPlanXSelected.Note;
					if(hadSavedStatus) {//Change any TreatmentPlans that have the default activeTP heading to the default inactiveTP heading.
						ListTreatPlans.FindAll(x=>x.Heading=="Active Treatment Plan" && x!=treatPlanX).ForEach(x=>x.Heading="Inactive Treatment Plan");
					}
					// Removing before re-adding keeps an attachment from being stored twice;
					// attachments numbered 0 belong to a plan not yet synched.
					ListTreatPlanAttachXs.RemoveAll(x => x.TreatPlanNum == treatPlanX.TreatPlanNum || x.TreatPlanNum==0);
					Inst.ListActiveTreatPlanAttaches.ForEach(x=>x.TreatPlanNum=treatPlanX.TreatPlanNum);
					ListTreatPlanAttachXs.AddRange(Inst.ListActiveTreatPlanAttaches);
				}
				return GetModuleDataMock(patNum, Inst.TreatPlanXSelected);
			};
		}

		/// <summary>
		/// Each interface method forwards to its static delegate, so replacing one delegate changes
		/// that call for every instance.
		/// </summary>
		public TreatmentPlanModuleDataX AttachProcsToPlan(List<ProcedureX> listProcsToAttach) {
			return AttachProcsToPlanMock(listProcsToAttach);
		}

		public Task<TreatmentPlanModuleDataX> ChangePlanStatus(TreatPlanStatusX tPStatus) {
			return ChangePlanStatusMock(tPStatus);
		}

		public TreatmentPlanModuleDataX ChangeProcPriority(long defNum, long procNum) {
			return ChangeProcPriorityMock(defNum, procNum);
		}

		public TreatmentPlanModuleDataX CreateNewTreatmentPlan(long patNum) {
			return CreateNewTreatmentPlanMock(patNum);
		}

		public Task<TreatmentPlanModuleDataX> DeleteTreatmentPlan(long patNum, TreatmentPlanX treatmentPlanX) {
			return DeleteTreatmentPlanMock(patNum, treatmentPlanX);
		}

		public Task<TreatmentPlanModuleDataX> GetModuleData(long patNum, TreatmentPlanX treatmentPlanX) {
			return GetModuleDataMock(patNum, treatmentPlanX);
		}

		public TreatmentPlanModuleDataX GetModuleDataInst(long patNum) {
			return GetModuleDataInstMock(patNum);
		}

		public Task<List<TreatmentPlanX>> GetTreatmentPlanPDFS(long patNum, List<TreatmentPlanX> listTreatmentPlans) {
			return GetTreatmentPlanPDFSMock(patNum, listTreatmentPlans);
		}

		public Task<TreatmentPlanModuleDataX> SynchModuleData(long patNum) {
			return SynchModuleDataMock(patNum);
		}

		/// <summary>
		/// Builds the grid rows: detail rows per priority group, a subtotal after each group and
		/// one total at the end.
		/// </summary>
		static List<TpRowX> GetMockRows(List<ProcedureX> listProcs, List<TreatPlanAttachX> listTreatPlanAttachXs) {
			List<TpRowX> _listRows = new List<TpRowX>();
			// Groups are ordered by the matching definition's ItemOrder, so Next, Recommend, Wait,
			// then None.
			List<IGrouping<long , TreatPlanAttachX>> listPri=
				listTreatPlanAttachXs.GroupBy(x => x.Priority).OrderBy(x => ListAvailablePriority.First(y => y.DefNum == x.First().Priority)?.ItemOrder).ToList();
			foreach(List<TreatPlanAttachX> treatPlanAttachXsvp in listPri.Select(x => x.ToList()).ToList()) {
				var priority = ListAvailablePriority.FirstOrDefault(x => x.DefNum == treatPlanAttachXsvp.First().Priority);
				decimal prisub= 0;
				decimal patsub = 0;
				decimal feesub = 0;
				foreach(TreatPlanAttachX treatPlanAttach in treatPlanAttachXsvp) {
					var proc = listProcs.FirstOrDefault(x => x.ProcNum == treatPlanAttach.ProcNum);
					// Insurance is modeled as 90% of the fee and the patient pays the rest.
					// Example: seeded plan 1 gives a Next subtotal fee of 430.97, about 387.87
					// insurance and 43.10 patient.
					prisub+=(decimal)(proc.ProcFee * 0.9);
					feesub+=((decimal)proc.ProcFee);
					patsub += (decimal)((proc.ProcFee) - ((proc.ProcFee) * 0.9));
					// Detail text takes the priority's color; subtotal and total rows set none.
					_listRows.Add(new TpRowX() { Description=proc.Description , Code=proc.ProcCode , Fee=(decimal)(proc.ProcFee) , PriIns=(decimal)(proc.ProcFee*0.9) , Pat=((decimal)((proc.ProcFee)-((proc.ProcFee)*0.9))) , Surf=proc.Surf , Tth=proc.ToothNum , Priority=priority.ItemName , RowType=TpRowTypeX.Detail , ColorText = Color.FromArgb(priority.ItemColor) });
				}
				_listRows.Add(new TpRowX() { Description="Sub Total" , Code="" , Fee=feesub , PriIns=prisub , Pat=patsub , Surf="" , Tth="" , Priority=priority.ItemName , RowType = TpRowTypeX.SubTotal  });
			}
			// Totals are summed from detail rows only, so subtotals are not counted twice. For
			// seeded plan 1 the fee total is 530.96.
			decimal priTotal = _listRows.Where(x => x.RowType==TpRowTypeX.Detail).Sum(x => x.PriIns);
			decimal patTotal = _listRows.Where(x => x.RowType == TpRowTypeX.Detail).Sum(x => x.Pat);
			decimal feeTotal = _listRows.Where(x => x.RowType == TpRowTypeX.Detail).Sum(x => x.Fee);
			_listRows.Add(new TpRowX() { Description="Total" , Code="" , Fee=feeTotal , PriIns=priTotal , Pat=patTotal , Surf="" , Tth="" , RowType = TpRowTypeX.Total });
			return _listRows;
		}

		/// <summary>
		/// Uses the current _patNum for both seeded plans, so it must be set first.
		/// </summary>
		static void InitMock() {
			// The procedure's own Priority is not used for rows; GetMockRows takes priority from
			// the attachments.
			ListAvailableProcs=new List<ProcedureX> {
				new ProcedureX {
					ProcCode="D1110",
					ProcNum=1,
					ProcFee=149.99,
					Priority=1,
					ToothNum="3",
					AptNum=1,
					Description="Sealant - Per Tooth"
				},
				new ProcedureX {
					ProcCode="D0122",
					ProcNum=2,
					ProcFee=79.99,
					Priority=2,
					ToothNum="1",
					AptNum=0,
					Description="Bitewing - Single film"
				},
				new ProcedureX {
					ProcCode="D2703",
					ProcNum=3,
					ProcFee=200.99,
					Priority=3,
					ToothNum="3",
					AptNum=0,
					Description="Sedative Filling"
				},
				new ProcedureX {
					ProcCode="D2704",
					ProcNum=4,
					ProcFee=99.99,
					Priority=3,
					ToothNum="",
					AptNum=0,
					Description="Periodic oral evaluation"
				}
			};
			// DefNum 0 "None" matches attachments made with priority 0.
			ListAvailablePriority=new List<DefX> {
				new DefX {
					DefNum=1,
					ItemName="Next",
					ItemOrder=0,
					ItemColor=-6356992
				},
				new DefX {
					DefNum=2,
					ItemName="Recommend",
					ItemOrder=1,
					ItemColor=-7237231
				},
				new DefX {
					DefNum=3,
					ItemName="Wait",
					ItemOrder=2,
					ItemColor=Color.Black.ToArgb()
				},
				new DefX {
					DefNum=0,
					ItemName="None",
					ItemOrder=3,
					ItemColor=Color.Black.ToArgb()
				}
			};
			// Plan 1 is the active plan and holds all four seeded attachments; plan 2 has none.
			ListTreatPlans=new List<TreatmentPlanX> {
				new TreatmentPlanX {
					TreatPlanNum=1,
					DateTP=DateTime.Today,
					Heading="Active Treatment Plan",
					TPStatus=TreatPlanStatusX.Active,
					Note="Demo active Treatment plan.",
					PatNum=_patNum
				},
				new TreatmentPlanX {
					TreatPlanNum=2,
					DateTP=DateTime.Today,
					Heading="Inactive Treatment Plan",
					TPStatus=TreatPlanStatusX.Inactive,
					Note="Demo Inactive Treatment plan.",
					PatNum=_patNum
				}
			};
			ListTreatPlanAttachXs=new List<TreatPlanAttachX> {
				new TreatPlanAttachX {
					TreatPlanAttachNum=1,
					TreatPlanNum=1,
					Priority=1,
					ProcNum=1
				},
				new TreatPlanAttachX {
					TreatPlanAttachNum=2,
					TreatPlanNum=1,
					Priority=1,
					ProcNum=2
				},
				new TreatPlanAttachX {
					TreatPlanAttachNum=3,
					TreatPlanNum=1,
					Priority=1,
					ProcNum=3
				},
				new TreatPlanAttachX {
					TreatPlanAttachNum=4,
					TreatPlanNum=1,
					Priority=2,
					ProcNum=4
				}
			};
		}
	}
}
