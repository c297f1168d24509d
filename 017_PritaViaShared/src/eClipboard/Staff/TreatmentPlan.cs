/*
 * Keeps one treatment plan module state in a static field shared by every TreatmentPlan instance;
 * each method reads or edits that state and returns it. Server calls replace the state wholesale
 * through the Inst setter, which adds the priority choices and the current user to every incoming
 * value. Local edits mutate the state in place until a later server call sends it back. The setter
 * needs DefCache to be registered and a non-null value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	public class TreatmentPlan : ITreatmentPlan, IInjectionWeb, IInjection {
		private static TreatmentPlanModuleDataX _inst;
		public static TreatmentPlanModuleDataX Inst {
			get  => _inst;
			set {
				value.ListAvailablePriority = Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.TxPriorities);
				// Added after the category entries, so the list ends with a None choice whose
				// DefNum of 0 can be assigned as a priority.
				value.ListAvailablePriority.Add(new DefX {DefNum = 0, ItemName = "None"});
				value.SecUserNum = PreferenceXamCache.Inst.CurUserNum;
				_inst = value;
			}
		}

		public TreatmentPlanModuleDataX GetModuleDataInst(long patNum) => Inst;

		public TreatmentPlanModuleDataX AttachProcsToPlan(List<ProcedureX> listProcsToAttach) {
			// Replaces the active list with the procedures in ListProcedures whose ProcNum appears
			// in the argument: ListProcedures 1,2,3 with an argument of 2,4 gives just 2.
			Inst.ListActiveProcForTP = Inst.ListProcedures.FindAll(x => listProcsToAttach.Exists(y => y.ProcNum == x.ProcNum));
			return Inst;
		}

		public async Task<TreatmentPlanModuleDataX> ChangePlanStatus(TreatPlanStatusX tPStatus) {
			if (Inst.TreatPlanXSelected == null) return Inst;

			// Active and any other status except Saved are set locally and then sent by
			// SynchModuleData at the end. Only Active also sets IsMarkingActive and renames the
			// default inactive heading.
			if (tPStatus == TreatPlanStatusX.Active) {
				Inst.TreatPlanXSelected.TPStatus = tPStatus;
				Inst.IsMarkingActive = true;
				if (Inst.TreatPlanXSelected.Heading == "Inactive Treatment Plan") Inst.TreatPlanXSelected.Heading = "Active Treatment Plan";
			}
			else if (tPStatus == TreatPlanStatusX.Saved) {
				// Saving archives the plan on the server and returns that response directly,
				// skipping the sync below.
				Inst = await TreatmentPlanModuleDataXsDto.ArchiveTreatmentPlan_22_3_1(Inst.TreatPlanXSelected.PatNum, Inst);
				return Inst;
			}
			else {
				Inst.TreatPlanXSelected.TPStatus = tPStatus;
			}

			return await SynchModuleData(Inst.TreatPlanXSelected.PatNum);
		}

		public TreatmentPlanModuleDataX ChangeProcPriority(long defNum, long procNum) {
			if (Inst.TreatPlanXSelected == null || Inst.TreatPlanXSelected.TPStatus == TreatPlanStatusX.Saved) throw new Exception("Cannot change priority of Procedures on a saved plan");

			// Updates the attachment for this plan and procedure, or adds one if none exists yet.
			var attach = Inst.ListActiveTreatPlanAttaches.FirstOrDefault(x => x.TreatPlanNum == Inst.TreatPlanXSelected.TreatPlanNum && x.ProcNum == procNum);
			if (attach == null) Inst.ListActiveTreatPlanAttaches.Add(new TreatPlanAttachX { TreatPlanNum = Inst.TreatPlanXSelected.TreatPlanNum, ProcNum = procNum, Priority = defNum});
			else attach.Priority = defNum;

			var proc = Inst.ListActiveProcForTP.FirstOrDefault(x => x.ProcNum == procNum);
			if (proc != null) {
				var treatPlanAttachX = Inst.ListActiveTreatPlanAttaches.FirstOrDefault(x => x.ProcNum == proc.ProcNum);
				// Refreshes the shown priority name: a priority of 0 shows None, and a priority
				// with no matching definition shows an empty string.
				var defX = Inst.ListAvailablePriority.FirstOrDefault(x => x.DefNum == (treatPlanAttachX?.Priority ?? -1));
				proc.PriorityDefName = defX?.ItemName ?? "";
			}

			return Inst;
		}

		public TreatmentPlanModuleDataX CreateNewTreatmentPlan(long patNum) {
			Inst.TreatPlanXSelected = new TreatmentPlanX {
				PatNum = patNum,
				TPStatus = TreatPlanStatusX.Inactive,
				TPType = TreatPlanTypeX.Insurance
			};
			// The new plan exists only locally. These four lists are emptied so that rows from the
			// previously selected plan do not carry over, while ListProcedures is kept.
			Inst.ListActiveTreatPlanAttaches.Clear();
			Inst.ListActiveProcForTP.Clear();
			Inst.ListTPRowX.Clear();
			Inst.ListProcTps.Clear();
			return Inst;
		}

		public async Task<TreatmentPlanModuleDataX> SynchModuleData(long patNum) {
			Inst = await TreatmentPlanModuleDataXsDto.RefreshTreatmentPlanData_22_3_1(patNum, Inst);
			return Inst;
		}

		public async Task<TreatmentPlanModuleDataX> GetModuleData(long patNum, TreatmentPlanX treatmentPlanX) {
			Inst = await TreatmentPlanModuleDataXsDto.GetTreatmentPlanData_22_3_1(patNum, treatmentPlanX);
			return Inst;
		}

		public async Task<TreatmentPlanModuleDataX> DeleteTreatmentPlan(long patNum, TreatmentPlanX treatmentPlanX) {
			// Deletes the given plan; the patNum argument is not used.
			Inst = await TreatmentPlanModuleDataXsDto.DeleteTreatmentPlan_22_3_1(treatmentPlanX.PatNum, treatmentPlanX);
			return Inst;
		}

		public async Task<List<TreatmentPlanX>> GetTreatmentPlanPDFS(long patNum, List<TreatmentPlanX> listTreatmentPlans) {
			var retVal = listTreatmentPlans;
			var listDataBytes = await TreatmentPlanModuleDataXsDto.GetPDFForTreatmentPlans_22_3_1(patNum, listTreatmentPlans);


			// The argument list itself is returned. LocalPath is set only on plans whose
			// TreatPlanNum, as text, matches a returned tag (42 matches "42"); the other plans
			// keep their current path.
			foreach(var treatPlan in retVal) {
				var match = listDataBytes.FirstOrDefault(x=>x.RawBase64Tag == treatPlan.TreatPlanNum + "");
				if(match != null) treatPlan.LocalPath = await StorageManager.GetPathForPdf(treatPlan.TreatPlanNum, Convert.FromBase64String(match.RawBase64Data));
			}
			return retVal;
		}
	}

	public partial class TreatmentPlanDemo : ITreatmentPlan, IInjectionWeb, IInjection {
	}

	public partial class TreatmentPlanMock : ITreatmentPlan, IInjectionWeb, IInjection {
	}
}
