/*
 * Implements the treatment plan operations against static in-memory lists that are seeded with
 * four sample procedures, four priority definitions, two plans and their procedure attachments,
 * for one patient at a time. GetModuleData is the hub: it reseeds the lists when the patient
 * changes, builds a fresh module data object for a chosen plan, fills its fee rows through
 * GetDemoRows and stores the result in the shared static Inst. The editing methods work on Inst's
 * selection and attachment list, and SynchModuleData writes them back into the static lists. The
 * status and delete methods change the static lists and then reload through GetModuleData.
 * GetModuleData has to run first, since most other methods read Inst or the lists without a null
 * check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
    /// <summary>
    /// All state is static, so every instance shares the same sample data and the same Inst.
    /// </summary>
    public class TreatmentPlanDemo : ITreatmentPlan
    {
        // /*Demo Data*/
        private static TreatmentPlanModuleDataX _inst;
        /// <summary>
        /// The patient the lists were last seeded for; GetModuleData reseeds when a different
        /// number arrives, which discards all edits.
        /// </summary>
        private static Int64 _patNum;
        private static List<ProcedureX> ListAvailableProcs;
        private static List<DefX> ListAvailablePriority;
        private static List<TreatmentPlanX> ListTreatPlans;
        private static List<TreatPlanAttachX> ListTreatPlanAttachXs;
        /// <summary>
        /// Next attachment number handed out by AttachProcsToPlan; it starts at 4, past the seeded
        /// attachments, and is not reset when the data is reseeded.
        /// </summary>
        private static long uniqueKey = 4;
        
        /// <summary>
        /// Rebuilds all four lists from scratch, so added, deleted or archived plans are lost. The
        /// plans take their PatNum from _patNum, which has to be set before this runs.
        /// </summary>
        private void InitDemo()
        {
            ListAvailableProcs = new List<ProcedureX>();

            // ProcNum links each procedure to its attachments. The Priority values here are not
            // read by GetDemoRows, which groups by the attachment's priority instead.
            ListAvailableProcs.Add(new ProcedureX { ProcCode = "D1110", ProcNum = 1, ProcFee = 149.99, Priority = 1, ToothNum = "3", AptNum = 1, Description = "Sealant - Per Tooth"});
            ListAvailableProcs.Add(new ProcedureX { ProcCode = "D0122", ProcNum = 2, ProcFee = 79.99, Priority = 2, ToothNum = "1", AptNum = 0, Description = "Bitewing - Single film" });
            ListAvailableProcs.Add(new ProcedureX { ProcCode = "D2703", ProcNum = 3, ProcFee = 200.99, Priority = 3, ToothNum = "3", AptNum= 0, Description = "Sedative Filling" });
            ListAvailableProcs.Add(new ProcedureX { ProcCode = "D2704", ProcNum = 4, ProcFee = 99.99, Priority = 3, ToothNum = "", AptNum = 0, Description = "Periodic oral evaluation" });

            ListAvailablePriority = new List<DefX>();

            // DefNum is what an attachment stores as its Priority, and ItemOrder sets the order of
            // row groups in GetDemoRows. DefNum 0 is the priority AttachProcsToPlan gives new
            // attachments, so those rows sort last.
            ListAvailablePriority.Add(new DefX { DefNum = 1, ItemName= "Next", ItemOrder= 0, ItemColor= -6356992 });
            ListAvailablePriority.Add(new DefX { DefNum = 2, ItemName = "Reccomend", ItemOrder = 1, ItemColor = -7237231 });
            ListAvailablePriority.Add(new DefX { DefNum = 3, ItemName = "Wait", ItemOrder = 2, ItemColor = -16777216 });
            ListAvailablePriority.Add(new DefX { DefNum = 0, ItemName = "None", ItemOrder = 3, ItemColor = -16777216 });

            ListTreatPlans = new List<TreatmentPlanX>();

            ListTreatPlans.Add(new TreatmentPlanX { TreatPlanNum = 1, DateTP = DateTime.Today, Heading = "Active Treatment Plan", TPStatus = TreatPlanStatusX.Active, Note = "Demo active Treatment plan.", PatNum= _patNum });
            ListTreatPlans.Add(new TreatmentPlanX { TreatPlanNum = 2, DateTP = DateTime.Today, Heading = "Inactive Treatment Plan", TPStatus = TreatPlanStatusX.Inactive, Note = "Demo Inactive Treatment plan.", PatNum = _patNum });
            
            ListTreatPlanAttachXs = new List<TreatPlanAttachX>();

            // Plan 1 holds all four procedures, three at priority 1 and one at priority 2; plan 2
            // starts with none.
            ListTreatPlanAttachXs.Add(new TreatPlanAttachX { TreatPlanAttachNum = 1, TreatPlanNum = 1, Priority = 1, ProcNum = 1});
            ListTreatPlanAttachXs.Add(new TreatPlanAttachX { TreatPlanAttachNum = 2, TreatPlanNum = 1, Priority = 1, ProcNum = 2});
            ListTreatPlanAttachXs.Add(new TreatPlanAttachX { TreatPlanAttachNum = 3, TreatPlanNum = 1, Priority = 1, ProcNum = 3});
            ListTreatPlanAttachXs.Add(new TreatPlanAttachX { TreatPlanAttachNum = 3, TreatPlanNum = 1, Priority = 2, ProcNum = 4});
        }


        /// <summary>
        /// Builds the plan's fee grid: one data row per attachment, grouped by priority, a Sub
        /// Total row after each group and a single Total row at the end. Every attachment's ProcNum
        /// must appear in listProcs and every Priority must match a DefNum in
        /// ListAvailablePriority, since both lookups are used without a null check.
        /// </summary>
        private List<TpRowX> GetDemoRows(List<ProcedureX> listProcs, List<TreatPlanAttachX> listTreatPlanAttachXs)
        {
            List<TpRowX> retVal = new List<TpRowX>();

            // Groups are ordered by their priority's ItemOrder. With the seed data for plan 1,
            // priority 1 (ItemOrder 0) comes before priority 2 (ItemOrder 1).
            List<System.Linq.IGrouping<long, TreatPlanAttachX>> listTreatPlanAttachXs2 = listTreatPlanAttachXs
                .GroupBy(x => x.Priority)
                .OrderBy(x => ListAvailablePriority.First(y => y.DefNum == x.First().Priority)?.ItemOrder).ToList();

            foreach (List<TreatPlanAttachX> treatPlanAttachXsvp in listTreatPlanAttachXs2.Select(x => x.ToList()).ToList())
            {
                DefX prio = ListAvailablePriority.FirstOrDefault(x => x.DefNum == treatPlanAttachXsvp.First().Priority);

                // total is the insurance share of this group, total2 the patient share and total3
                // the full fee.
                decimal total = 0;
                decimal total2 = 0;
                decimal total3 = 0;
                foreach (TreatPlanAttachX treatPlanAttach in treatPlanAttachXsvp)
                {
                    ProcedureX proc = listProcs.FirstOrDefault(x => x.ProcNum == treatPlanAttach.ProcNum);

                    
                    // Insurance is taken as 90% of the fee and the patient pays the rest. A 149.99
                    // fee gives 134.991 and 14.999, computed in double and then cast to decimal.
                    total += (decimal)(proc.ProcFee * .9);
                    total3 += (decimal)proc.ProcFee;
                    total2 += (decimal)(proc.ProcFee - (proc.ProcFee * .9));

                    var treatRow = new TpRowX
                    {
                        Description = proc.Description,
                        Code = proc.ProcCode,
                        Fee = (decimal)proc.ProcFee,
                        PriIns = (decimal)(proc.ProcFee * .9),
                        Pat = (decimal)(proc.ProcFee - (proc.ProcFee * .9)),
                        Surf = proc.Surf,
                        Tth = proc.ToothNum,
                        Priority = prio.ItemName,
                        RowType = TpRowTypeX.DataRow,
                        ColorText = Color.FromArgb(prio.ItemColor)
                    };

                    retVal.Add(treatRow);
                }
                // For the seeded plan 1, the first subtotal fee is 149.99 + 79.99 + 200.99 =
                // 430.97.
                var treatRow2 = new TpRowX
                {
                    Description = "Sub Total",
                    Code = "",
                    Fee = total3,
                    PriIns = total,
                    Pat = total2,
                    Surf = "",
                    Tth = "",
                    Priority = prio.ItemName,
                    RowType = TpRowTypeX.SubTotal,

                };

                retVal.Add(treatRow2);
            }

            // The grand total sums data rows only, so subtotals are not counted twice. For plan 1
            // the fee total is 430.97 + 99.99 = 530.96.
            decimal priIns = retVal.Where(x => x.RowType == TpRowTypeX.DataRow).Sum(x => x.PriIns);
            decimal pat = retVal.Where(x => x.RowType == TpRowTypeX.DataRow).Sum(x => x.Pat);
            decimal fee = retVal.Where(x => x.RowType == TpRowTypeX.DataRow).Sum(x => x.Fee);
            var treatRow3 = new TpRowX
            {
                Description = "Total",
                Code = "",
                Fee = fee,
                PriIns = priIns,
                Pat = pat,
                Surf = "",
                Tth = "",
                RowType = TpRowTypeX.Total,

            };

            retVal.Add(treatRow3);

            return retVal;
        }

        /// <summary>
        /// The module data from the last GetModuleData call, which the other methods read and edit
        /// in place.
        /// </summary>
        public static TreatmentPlanModuleDataX Inst 
        {
            get { return _inst; }
            set { _inst = value; }
        }
        #region Implementation of ITreatmentPlan
        /// <summary>
        /// Makes the given procedures the selected plan's procedures. Attachments whose procedure
        /// is not in the list are dropped, and each newly listed procedure gets an attachment with
        /// priority 0 and the next uniqueKey, while existing attachments keep their priority. A
        /// selection is required. For a plan still numbered 0 the new attachments carry 0 until
        /// SynchModuleData renumbers them.
        /// </summary>
        public TreatmentPlanModuleDataX AttachProcsToPlan(List<ProcedureX> listProcsToAttach)
        {
            Inst.ListActiveProcForTP = listProcsToAttach;

            // Only attachments of the selected plan are considered, and procedures are matched by
            // ProcNum.
            Inst.ListActiveTreatPlanAttaches.RemoveAll(x => x.TreatPlanNum == Inst?.TreatPlanXSelected.TreatPlanNum && !listProcsToAttach.Exists(y => y.ProcNum == x.ProcNum));
            Inst.ListActiveTreatPlanAttaches.AddRange(
                listProcsToAttach.Where(x => !Inst.ListActiveTreatPlanAttaches.Exists(y =>
                        y.TreatPlanNum == Inst?.TreatPlanXSelected.TreatPlanNum && y.ProcNum == x.ProcNum))
                    .Select(x => new TreatPlanAttachX
                    {
                        TreatPlanAttachNum = uniqueKey++,
                        Priority = 0,
                        ProcNum = x.ProcNum,
                        TreatPlanNum = Inst.TreatPlanXSelected.TreatPlanNum
                    }));
            
             return Inst;
        }

        /// <summary>
        /// Without a selection, returns the current data unchanged. Active and the other statuses
        /// finish by reloading the selection through GetModuleData; Saved archives a copy instead.
        /// </summary>
        public Task<TreatmentPlanModuleDataX> ChangePlanStatus(TreatPlanStatusX tPStatus)
        {
            if (Inst.TreatPlanXSelected == null)
                return Task.FromResult(Inst);

            if (tPStatus == TreatPlanStatusX.Active)
            {
                string inactivePlan = "Inactive Treatment Plan";
                string activePlan = "Active Treatment Plan";

                Inst.TreatPlanXSelected.TPStatus = tPStatus;

                // This is the stored plan with the selection's number. It is null for a plan not
                // yet stored, in which case every other plan is demoted and no stored plan is
                // promoted.
                var treatmentPlan = ListTreatPlans.FirstOrDefault(x =>
                    x.TreatPlanNum == Inst.TreatPlanXSelected.TreatPlanNum);
                 //Make any other plan that was active inactive
                ListTreatPlans.FindAll(x => x.Heading == activePlan && x != treatmentPlan).ForEach(x => x.Heading = inactivePlan);
                // Headings change only when they equal the fixed strings above, so a custom
                // heading stays as it is, but every other active plan has its status set to
                // Inactive.
                ListTreatPlans.FindAll(x => x.TPStatus == TreatPlanStatusX.Active && x != treatmentPlan).ForEach(x => x.TPStatus =TreatPlanStatusX.Inactive);
                //Make this plan active
                ListTreatPlans.FindAll(x => x.Heading == inactivePlan && x == treatmentPlan).ForEach(x => x.Heading = activePlan);
                ListTreatPlans.FindAll(x => x == treatmentPlan).ForEach(x => x.TPStatus = TreatPlanStatusX.Active);

                // The selection can be a separate object from the stored plan, for example a new
                // plan, so its heading and status are set here as well.
                if (Inst.TreatPlanXSelected.Heading == inactivePlan)
                {
                    Inst.TreatPlanXSelected.Heading = activePlan;
                }

                Inst.TreatPlanXSelected.TPStatus = TreatPlanStatusX.Active;


            }
            else if (tPStatus == TreatPlanStatusX.Saved)
            {
                // Archiving copies the selected plan rather than changing it. The archive is
                // numbered one past the highest plan number in the module.
                TreatmentPlanX treatPlanArchived = Inst.TreatPlanXSelected.GetDeepCopy();
                treatPlanArchived.TreatPlanNum = Inst.ListTreatPlans.Select(x => x.TreatPlanNum).DefaultIfEmpty(0).Max() + 1;
                // The local time of archiving is appended to the copied heading.
                treatPlanArchived.Heading = $"{treatPlanArchived.Heading} (Archived - {DateTime.Now.ToString()})";
                treatPlanArchived.TPStatus = tPStatus;

                Inst.ListTreatPlans.Add(treatPlanArchived);

                // Attachments are copied from the stored list, not from Inst's working list, so
                // changes that SynchModuleData has not yet written back are not in the archive.
                // The copies keep their TreatPlanAttachNum.
                List<TreatPlanAttachX> listTreatPlanAttachsArchived = ListTreatPlanAttachXs
                    .FindAll(x => x.TreatPlanNum == Inst.TreatPlanXSelected.TreatPlanNum)
                    .Select(x => x.GetDeepCopy()).ToList();

                listTreatPlanAttachsArchived.ForEach(x => x.TreatPlanNum = treatPlanArchived.TreatPlanNum);

                ListTreatPlanAttachXs.AddRange(listTreatPlanAttachsArchived);

                Inst.TreatPlanXSelected = treatPlanArchived;
                // The archived copy becomes the selection, and the module data is reloaded for
                // it.
                return GetModuleData(treatPlanArchived.PatNum, treatPlanArchived);
            }
            else
            {
                // Other statuses only change the selection's status; headings and the other plans
                // are left untouched.
                Inst.TreatPlanXSelected.TPStatus = tPStatus;
                
            }

            return GetModuleData(Inst.TreatPlanXSelected.PatNum, Inst.TreatPlanXSelected);
        }
        
        /// <summary>
        /// Sets one procedure's priority (a DefNum) within the selected plan, adding an attachment
        /// if the procedure has none, and refreshes that procedure's PriorityDefName for display. A
        /// missing selection or a Saved plan is rejected with an exception.
        /// </summary>
        public TreatmentPlanModuleDataX ChangeProcPriority(long defNum, long procNum)
        {
            if (Inst.TreatPlanXSelected == null || Inst.TreatPlanXSelected.TPStatus == TreatPlanStatusX.Saved)
            {
                throw new Exception("Cannot change priority of Procedures on a saved plan");
            }
            TreatPlanAttachX attach = Inst.ListActiveTreatPlanAttaches.FirstOrDefault(x =>
                x.TreatPlanNum == Inst.TreatPlanXSelected.TreatPlanNum && x.ProcNum == procNum);

            if (attach == null)
            {
                // An attachment added here gets no TreatPlanAttachNum from uniqueKey.
                Inst.ListActiveTreatPlanAttaches.Add(new TreatPlanAttachX
                    {TreatPlanNum = Inst.TreatPlanXSelected.TreatPlanNum, ProcNum = procNum, Priority = defNum});
            }
            else
            {
                attach.Priority = defNum;
            }


            ProcedureX proc = Inst.ListActiveProcForTP.FirstOrDefault(x => x.ProcNum == procNum);

            if (proc != null)
            {
                var treatPlanAttach = Inst.ListActiveTreatPlanAttaches.FirstOrDefault(x => x.ProcNum == proc.ProcNum);
                // -1 matches no DefNum, so a procedure without an attachment gets an empty name,
                // while DefNum 0 gives "None".
                var def = Inst.ListAvailablePriority.FirstOrDefault(x => x.DefNum == (treatPlanAttach?.Priority ?? -1));
                proc.PriorityDefName = def?.ItemName ?? "";
            }

            return Inst;
        }

        /// <summary>
        /// Starts an unsaved, inactive insurance plan for the patient and empties the working
        /// lists. No TreatPlanNum is assigned; SynchModuleData numbers and stores a plan whose
        /// TreatPlanNum is 0.
        /// </summary>
        public TreatmentPlanModuleDataX CreateNewTreatmentPlan(long patNum)
        {
            Inst.TreatPlanXSelected = new TreatmentPlanX
                {PatNum = patNum, TPStatus = TreatPlanStatusX.Inactive, TPType = TreatPlanTypeX.Insurance};
            Inst.ListActiveTreatPlanAttaches.Clear();
            Inst.ListActiveProcForTP.Clear();
            Inst.ListTPRowX.Clear();
            Inst.ListProcTps.Clear();

            return Inst;
        }

        /// <summary>
        /// Removes the plan and its attachments from the stored lists and reloads with no
        /// selection. If patNum differs from the last patient, GetModuleData reseeds, which brings
        /// the sample plans back.
        /// </summary>
        public Task<TreatmentPlanModuleDataX> DeleteTreatmentPlan(long patNum, TreatmentPlanX treatmentPlanX)
        {
            ListTreatPlanAttachXs.RemoveAll(x => x.TreatPlanNum == treatmentPlanX.TreatPlanNum);
            ListTreatPlans.RemoveAll(x => x.TreatPlanNum == treatmentPlanX.TreatPlanNum);
            return GetModuleData(patNum, null);
        }
        

        /// <summary>
        /// Builds a new module data object on each call and makes it Inst, so a reference to the
        /// previous Inst no longer sees later changes. With a plan, it fills that plan's
        /// attachments, procedures and rows; with null, those are left as the new object has them.
        /// </summary>
        public Task<TreatmentPlanModuleDataX> GetModuleData(long patNum, TreatmentPlanX treatmentPlanX)
        {
            // Reseeds on the first call and whenever the patient changes. _patNum is set before
            // InitDemo so that the seeded plans carry the new patient.
            if (_inst == null || _patNum != patNum)
            {
                _patNum = patNum;
                InitDemo();
            }
            
            TreatmentPlanModuleDataX retVal = new TreatmentPlanModuleDataX();

            retVal.ListAvailablePriority = ListAvailablePriority;
            retVal.ListProcedures = ListAvailableProcs;//All procs available for future treatment plans.
            retVal.ListTreatPlans = ListTreatPlans;
            if (treatmentPlanX != null)
            {
                // FindAll returns a new list, so adding or removing attachments in the working
                // list leaves the stored list alone until SynchModuleData, although the attachment
                // objects themselves are shared.
                retVal.ListActiveTreatPlanAttaches =
                    ListTreatPlanAttachXs.FindAll(x => x.TreatPlanNum == treatmentPlanX.TreatPlanNum);
                // The selection is taken from the demo list so that later edits change the stored
                // plan. A plan number that is not in the list keeps the given plan.
                retVal.TreatPlanXSelected =
                    ListTreatPlans.FirstOrDefault(x => x.TreatPlanNum == treatmentPlanX.TreatPlanNum) ?? treatmentPlanX;
                // Keeps only the procedures that have an attachment in the plan, in
                // ListAvailableProcs order. For plan 2 this is empty, and the rows hold only a
                // zero Total line.
                retVal.ListActiveProcForTP =
                    ListAvailableProcs.FindAll(x =>
                        retVal.ListActiveTreatPlanAttaches.Exists(y => y.ProcNum == x.ProcNum));
                retVal.ListTPRowX = GetDemoRows(retVal.ListActiveProcForTP, retVal.ListActiveTreatPlanAttaches);
                retVal.ListProcTps = new List<ProcTPX>();
            }

            Inst = retVal;

            return Task.FromResult(retVal);

        }

        /// <summary>
        /// Returns the cached data and ignores patNum; it is null before the first GetModuleData
        /// call.
        /// </summary>
        public TreatmentPlanModuleDataX GetModuleDataInst(long patNum)
        {
            return Inst;
        }

        /// <summary>
        /// Shows a short toast through the service resolved from Injection and returns a list
        /// holding one new, empty plan, whatever was passed in.
        /// </summary>
        public Task<List<TreatmentPlanX>> GetTreatmentPlanPDFS(long patNum, List<TreatmentPlanX> listTreatmentPlans)
        {
            Injection.Resolve<IToast>().ShowToastMessage("PDF's not available in demo mode.", ToastLength.Short);

            TreatmentPlanX tp =new TreatmentPlanX();
            return Task.FromResult(new List<TreatmentPlanX>{tp});
        }

        /// <summary>
        /// Writes the working selection and attachments back into the stored lists, then reloads.
        /// Only Heading and Note are copied onto the stored plan. A nonzero selected plan number
        /// must exist in ListTreatPlans, since the lookup result is used without a check.
        /// </summary>
        public Task<TreatmentPlanModuleDataX> SynchModuleData(long patNum)
        {
            if (Inst.TreatPlanXSelected != null)
            {
                // A plan with number 0 has not been stored yet. It gets the next number after the
                // highest plan number and is added to the demo list.
                if (Inst.TreatPlanXSelected.TreatPlanNum == 0)
                {
                    // With plans 1 and 2 stored, a new plan becomes number 3; with no plans it
                    // becomes number 1.
                    Inst.TreatPlanXSelected.TreatPlanNum = ListTreatPlans.Select(x => x.TreatPlanNum).DefaultIfEmpty(0).Max() + 1;
                    ListTreatPlans.Add(Inst.TreatPlanXSelected);
                }
                TreatmentPlanX treatPlanX = ListTreatPlans.FirstOrDefault(x => x.TreatPlanNum == Inst.TreatPlanXSelected.TreatPlanNum);

                // This is worked out before the heading copy below, by comparing the selection's
                // status with the stored plan's status.
                bool switchingToActiveStatus = (Inst.TreatPlanXSelected.TPStatus == TreatPlanStatusX.Active && 
                           treatPlanX.TPStatus != TreatPlanStatusX.Active);

                treatPlanX.Heading = Inst.TreatPlanXSelected.Heading;
                treatPlanX.Note = Inst.TreatPlanXSelected.Note;

                if (switchingToActiveStatus)
                {
                    // Only the headings of other plans are renamed here; their TPStatus is not
                    // changed.
                    ListTreatPlans.FindAll(
                        x => x.Heading == "Active Treatment Plan" && x != treatPlanX).ForEach(x =>
                        x.Heading = "Inactive Treatment Plan");
                }

                //Now go through and update Treat Plan Attaches in the demo list
                ListTreatPlanAttachXs.RemoveAll(x => x.TreatPlanNum == treatPlanX.TreatPlanNum || x.TreatPlanNum == 0);
                // Stored attachments for this plan, and any still numbered 0, were removed above.
                // The working attachments are then stamped with the plan number and appended, so
                // an attachment made while a new plan was still numbered 0 now carries its real
                // number.
                Inst.ListActiveTreatPlanAttaches.ForEach(x => x.TreatPlanNum = treatPlanX.TreatPlanNum);
                ListTreatPlanAttachXs.AddRange(Inst.ListActiveTreatPlanAttaches);
            }

            // The reload rebuilds the rows from the updated stored lists.
            return GetModuleData(patNum, Inst.TreatPlanXSelected);
            
        }
        #endregion
    }
}
