/*
 * View model for a page that edits one patient's treatment plan. It loads module data for the
 * current patient from the ITreatmentPlan service and turns its active procedures into priority
 * rows, each holding the parent's RefreshData as a callback. Adding procedures through a popup,
 * changing a row's priority and saving all go through the service. After adding procedures or
 * changing a priority, the data is reloaded and the row list is rebuilt.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace PritaVia.Shared.Pages.Staff
{
    [XamPage((int)MADPageX.TreatPlanModuleEditPlan)]
    public class TreatPlanModuleEditPlanVM : ViewModelBase
    {
        public TreatmentPlanModuleDataX ModuleData 
        { 
            get => GetBindableProperty(() => ModuleData, new TreatmentPlanModuleDataX()); 
            set => SetBindableProperty(() => ModuleData, value); 
        }

        public List<ProcToPriority> ListProcsPriority
        {
            get => GetBindableProperty(() => ListProcsPriority, new List<ProcToPriority>());
            set => SetBindableProperty(() => ListProcsPriority, value);
        }

        /// <summary>
        /// Read from ModuleData, so it follows each replacement of ModuleData.
        /// </summary>
        public TreatmentPlanX SelectedItem
        {
            get => ModuleData.TreatPlanXSelected;
        }

        public bool IsNew
        {
            // A plan number of 0 marks a plan that has no stored record yet.
            get => SelectedItem.TreatPlanNum == 0;
        }

        public bool IsArchived
        {
            get => SelectedItem.TPStatus == TreatPlanStatusX.Saved;
        }

        public IAsyncCommand ManageProcCommand
        {
            get => SetCommandReentranceBlockAsync(() => ManageProcCommand, async () =>
            {
                var addProcVM = new TreatPlanModuleEditPlanAddProcVM(ModuleData);
                var addProcPopup = new TreatPlanModuleEditPlanAddProcPopup(addProcVM);
                await NavigationManager.Inst.PushPopupAsync(addProcPopup, true);

                // Only the popup rows flagged AddToPlan are attached. The data this returns is
                // replaced straight away, because RefreshData reloads ModuleData for the current
                // patient.
                ModuleData = Injection.Resolve<ITreatmentPlan>().AttachProcsToPlan(
                     addProcVM.ListProcsToAdd.Where(x => x.AddToPlan).Select(x => x.Proc).ToList());

                RefreshData();
                RaisePropertyChanged(nameof(ModuleData));
            });
        }

        public IAsyncCommand SaveTreatPlan_Command 
        {
            get => SetCommandReentranceBlockAsync(() => SaveTreatPlan_Command, async () =>
            {
                await ShowLoadingPage("Loading...");
                // Every listed procedure is attached, and then the data is synced using the PatNum
                // of the plan selected in the data just returned.
                ModuleData = Injection.Resolve<ITreatmentPlan>().AttachProcsToPlan(
                    ListProcsPriority.Select(x => x.Proc).ToList());
                ModuleData = await Injection.Resolve<ITreatmentPlan>().SynchModuleData(SelectedItem.PatNum);

                await HideLoadingPage();
                await NavigationManager.Inst.PopAsync();
            });
        }

        public TreatPlanModuleEditPlanVM()
        {
            ModuleData = Injection.Resolve<ITreatmentPlan>().GetModuleDataInst(PreferenceXamCache.Inst.CurPatNum);
            RefreshData();
        }

        private void RefreshData()
        {
            ModuleData = Injection.Resolve<ITreatmentPlan>().GetModuleDataInst(PreferenceXamCache.Inst.CurPatNum);
            // Each procedure takes the first priority, in list order, that either matches one of
            // its attach rows or has DefNum 0. For example, with priorities [DefNum 0, DefNum 5]
            // and an attach at priority 5, DefNum 0 is chosen. The index uses the same test, so
            // Def and DefSelectedIndex agree, or are null and -1 when nothing matches. Rows with
            // no Def sort last through int.MaxValue.
            ListProcsPriority = ModuleData.ListActiveProcForTP.Select(
                x => new ProcToPriority(x,
                ModuleData.ListAvailablePriority.FirstOrDefault(y => ModuleData.ListActiveTreatPlanAttaches.Exists(z => z.Priority == y.DefNum && x.ProcNum == z.ProcNum) || y.DefNum == 0),
                 ModuleData.ListAvailablePriority,
                RefreshData,
                ModuleData.ListAvailablePriority.FindIndex(y => ModuleData.ListActiveTreatPlanAttaches.Exists(z => z.Priority == y.DefNum && x.ProcNum == z.ProcNum) || y.DefNum == 0))
                ).OrderBy(x => x.Def?.ItemOrder ?? int.MaxValue).ToList();
        }

        public class ProcToPriority : ViewModelBase
        {
            public ProcedureX Proc { get; set; }
            public DefX Def { get; set; }
            public int DefSelectedIndex { get; set; }
            public List<DefX> ListDefXs { get; set; }
            public Action RefreshAction { get; set; }

            /// <summary>
            /// A defSelectedIndex of -1 means no priority is selected.
            /// </summary>
            public ProcToPriority(ProcedureX proc, DefX def, List<DefX> listDefXs, Action refreshAction, int defSelectedIndex = -1)
            {
                Proc = proc;
                Def = def;
                DefSelectedIndex = defSelectedIndex;
                RefreshAction = refreshAction;
                ListDefXs = listDefXs;
            }

            public IAsyncCommand<DefX> ManageProcPriorityCommand
            {
                get => SetCommandReentranceBlockAsync<DefX>(() => ManageProcPriorityCommand, async (def) =>
                {
                        // The parent's rows are rebuilt after the change, so this row object is
                        // replaced rather than updated.
                        Injection.Resolve<ITreatmentPlan>().ChangeProcPriority(def.DefNum, Proc.ProcNum);
                        this.RefreshAction();
                });
            }
        }
    }
}
