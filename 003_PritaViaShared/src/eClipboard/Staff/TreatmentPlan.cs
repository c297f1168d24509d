using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;
using System;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class TreatmentPlan : ITreatmentPlan, IInjectionWeb, IInjection
	{
		public static TreatmentPlanModuleDataX Inst {
			get { return _inst; }
			// The setter augments every assigned instance: it reloads the priority list from the
			// cache and appends a "None" entry with DefNum 0, so assigning null throws.
			set { value.ListAvailablePriority = Injection.ResolveCache<DefCache>().
						GetAllForCategory(DefCat.TxPriorities);
				value.ListAvailablePriority.Add(new DefX { DefNum = 0, ItemName = "None" });
				// Stamps the current user on each assignment, including every refresh result
				// below.
				value.SecUserNum = PreferenceXamCache.Inst.CurUserNum;
				_inst = value; }
		}
		private static TreatmentPlanModuleDataX _inst;

		public TreatmentPlanModuleDataX GetModuleDataInst(long patNum)
		{
			return Inst;
		}

		public TreatmentPlanModuleDataX AttachProcsToPlan(List<ProcedureX> listProcsToAttach)
		{
			// Keeps only procedures already in ListProcedures, matched by ProcNum; unknown
			// procedures in the argument are dropped.
			Inst.ListActiveProcForTP = Inst.ListProcedures.FindAll(x => listProcsToAttach.Exists(y => y.ProcNum == x.ProcNum));
			return Inst;
		}

		public async Task<TreatmentPlanModuleDataX> ChangePlanStatus(TreatPlanStatusX tPStatus)
		{
			// With no plan selected the call is a no-op.
			if (Inst.TreatPlanXSelected == null)
				return Inst;

			if (tPStatus == TreatPlanStatusX.Active) {
				Inst.TreatPlanXSelected.TPStatus = tPStatus;
				Inst.IsMarkingActive = true;
				if (Inst.TreatPlanXSelected.Heading== "Inactive Treatment Plan")
					Inst.TreatPlanXSelected.Heading= "Active Treatment Plan";
			}
			else if (tPStatus == TreatPlanStatusX.Saved) {
				// Send the treatment plan to archived table in OD 
				Inst =await TreatmentPlanModuleDataXsDto.ArchiveTreatmentPlan_22_3_1(Inst.TreatPlanXSelected.PatNum, Inst);
				return Inst;
			}
			else
				Inst.TreatPlanXSelected.TPStatus = tPStatus;

			// Active and other statuses are only set locally, then pushed through a full refresh.
			return await SynchModuleData(Inst.TreatPlanXSelected.PatNum);
		}

		/// <summary>
		/// Change Priority on model and sets it up to save.
		/// </summary>
		public TreatmentPlanModuleDataX ChangeProcPriority(long defNum, long procNum)
		{
			// Cannot change Priority of procedures on a saved plan
			if (Inst.TreatPlanXSelected == null || Inst.TreatPlanXSelected.TPStatus == TreatPlanStatusX.Saved)
				throw new Exception("Cannot change priority of Procedures on a saved plan");

			var tpa = Inst.ListActiveTreatPlanAttaches.FirstOrDefault(x =>
							x.TreatPlanNum == Inst.TreatPlanXSelected.TreatPlanNum
							 && x.ProcNum == procNum);

			// Add a treatment plan attachment of the procNum if it wasn't already there.
			if (tpa == null)
				Inst.ListActiveTreatPlanAttaches.Add(new TreatPlanAttachX {
					TreatPlanNum = Inst.TreatPlanXSelected.TreatPlanNum,
					ProcNum = procNum,
					Priority = defNum
				});
			else
				tpa.Priority = defNum;// Change the treatment plan attachment

			// Updates the displayed priority name; an attachment with no matching priority shows
			// as empty text.
			var proc = Inst.ListActiveProcForTP.FirstOrDefault(x => x.ProcNum == procNum);
			if(proc!=null){
				// Matches by ProcNum alone, so an attachment from another plan could be found
				// first.
				var attach = Inst.ListActiveTreatPlanAttaches.FirstOrDefault(x=>x.ProcNum==proc.ProcNum);
				var def = Inst.ListAvailablePriority.FirstOrDefault(x=>x.DefNum== (attach?.Priority ?? -1));
				proc.PriorityDefName=def?.ItemName ?? "";
			}
			return Inst;
		}


		/// <summary>
		/// Create New Plan that you are viewing now, but does not save it.
		/// </summary>
		/// <returns></returns>
		public TreatmentPlanModuleDataX CreateNewTreatmentPlan(long patNum)
		{
			// The new plan has no TreatPlanNum yet and starts Inactive; the current note is
			// carried over.
			Inst.TreatPlanXSelected = new TreatmentPlanX() {
				PatNum = patNum,
				TPStatus = TreatPlanStatusX.Inactive,
				TPType = TreatPlanTypeX.TreatmentPlanner,
				Note = Inst.Note
			};
			Inst.ListActiveTreatPlanAttaches.Clear();
			Inst.ListActiveProcForTP.Clear();
			Inst.ListTPRowX.Clear();
			Inst.ListProcTps.Clear();
			return Inst;
		}


		/// <summary>
		///  Refreshes the data for the viewable TP and all tabs in the Treatment Plan Module.
		/// </summary>
		/// <returns>Updated ModuleData.</returns>
		public async Task<TreatmentPlanModuleDataX> SynchModuleData(long patNum)
		{
			try {
				Inst = await TreatmentPlanModuleDataXsDto.RefreshTreatmentPlanData_22_3_1(patNum, Inst);
			}
			catch (Exception e) {
				// Errors are shown as a toast and swallowed, so the caller gets the previous data
				// back.
				Injection.Resolve<IToast>().ShowToastError(e.Message, ToastLength.Long);
			}
			return Inst;
		}

		/// <summary>
		/// A locked TreatmentPlanX object is necessary for reading the data of a plan in Lists.
		/// </summary>
		public async Task<TreatmentPlanModuleDataX> GetModuleData(long patNum, TreatmentPlanX treatmentPlanX)
		{
			var modulData = await TreatmentPlanModuleDataXsDto.GetTreatmentPlanData_22_3_1(patNum, treatmentPlanX);
			Inst = modulData;
			// Reselects the plan by number from the fresh list; it becomes null if the plan is
			// gone or nothing was selected.
			Inst.TreatPlanXSelected = Inst.ListTreatPlans.FirstOrDefault(x =>
				x.TreatPlanNum== Inst.TreatPlanXSelected?.TreatPlanNum);
			return Inst;
		}

		/// <summary>
		/// Deletes TreatmentPlan if it exist. If not, it does nothing.
		/// This happens when you open the plan without saving it.
		/// </summary>
		public async Task<TreatmentPlanModuleDataX> DeleteTreatmentPlan(long patNum, TreatmentPlanX treatmentPlanX)
		{
			if (treatmentPlanX != null) {
				// Stamps the deleting user on the passed plan, which the delete call sends.
				treatmentPlanX.SecUserNumEntry = PreferenceXamCache.Inst.CurUserNum;
				try {
					Inst =await TreatmentPlanModuleDataXsDto.DeleteTreatmentPlan_22_3_1(treatmentPlanX.PatNum, treatmentPlanX);
				}
				catch (Exception e) {
					Injection.Resolve<IToast>().ShowToastError(e.Message, ToastLength.Long);
				}
			}
			return Inst;
		}

		public async Task<List<TreatmentPlanX>> GetTreatmentPlanPDFS(long patNum,List<TreatmentPlanX> listTreatmentPlans)
		{
			
			// The passed list itself is modified and returned, not a copy.
			var retVal = listTreatmentPlans;
			var listDataBytes = await TreatmentPlanModuleDataXsDto.GetPDFForTreatmentPlans_22_3_1(patNum,retVal);

			foreach(var treatPlan in retVal) {
				// Server PDFs are matched to plans by the plan number text in RawBase64Tag; plans
				// without one keep their old LocalPath.
				var data = listDataBytes.FirstOrDefault(x=>x.RawBase64Tag==treatPlan.TreatPlanNum.ToString());
				if (data==null) 
					continue;
				// Decodes the base64 payload and writes it to temporary storage; a malformed
				// payload throws.
				treatPlan.LocalPath = await StorageManager.GetPathForPdf(treatPlan.TreatPlanNum,
					Convert.FromBase64String(data.RawBase64Data), DirectoryType.Temporary);
			}
			return retVal;
			
		}
	}
}
