/*
 * Works on a patient's treatment plan module. The synchronous members return module data directly
 * after attaching procedures, changing priority or creating a plan. The Task members fetch, sync,
 * change plan status, delete, or return plans with PDFs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public interface ITreatmentPlan : IInjectionWeb
	{
		TreatmentPlanModuleDataX GetModuleDataInst(long patNum);
		Task<TreatmentPlanModuleDataX> GetModuleData(long patNum, TreatmentPlanX treatmentPlanX);
		Task<TreatmentPlanModuleDataX> SynchModuleData(long patNum);
		Task<TreatmentPlanModuleDataX> ChangePlanStatus(TreatPlanStatusX tPStatus);
		TreatmentPlanModuleDataX AttachProcsToPlan(List<ProcedureX> listProcsToAttach);
		TreatmentPlanModuleDataX ChangeProcPriority(long defNum, long procNum);
		TreatmentPlanModuleDataX CreateNewTreatmentPlan(long patNum);
		Task<TreatmentPlanModuleDataX> DeleteTreatmentPlan(long patNum, TreatmentPlanX treatmentPlanX);
		/// <summary>
		/// Takes a list of plans for the patient and returns a list of plans.
		/// </summary>
		Task<List<TreatmentPlanX>> GetTreatmentPlanPDFS(long patNum, List<TreatmentPlanX> listTreatmentPlans);
	}
}
