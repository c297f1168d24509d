/*
 * Builds a checkable list of production entries for a payment plan module and sends the user's
 * choices back when the popup closes. The constructor loads the module data once from the resolved
 * payment plans service. It merges unattached and already attached production, replays saved
 * attach and remove requests over the starting flags, and marks which entries may be detached.
 * CloseCommand reads the same list to send removals, then additions, before popping the popup.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

 namespace PritaVia.Shared.Pages.Staff
{
    public class PaymentPlanModuleManagerProdVM : ViewModelBase
    {
        public DynamicPaymentPlanModuleDataX ModuleData
        {
            get => GetBindableProperty(() => ModuleData, new DynamicPaymentPlanModuleDataX());
            set => SetBindableProperty(() => ModuleData, value);
        }

        public List<PayPlanModuleAddProcedureXItem> ListProductionEntriesAll
        {
            get => GetBindableProperty(() => ListProductionEntriesAll, new List<PayPlanModuleAddProcedureXItem>());
            set => SetBindableProperty(() => ListProductionEntriesAll, value);
        }

        public PaymentPlanModuleManagerProdVM()
        {
            // Get the current module data
            ModuleData = Injection.Resolve<IPaymentPlans>().GetPaymentPlanModuleDataX();
            //Create the full list of potential production entries
            var prodList = ModuleData.ListUnattachedProduction.Select(x => new PayPlanModuleAddProcedureXItem(x.ToProductionEntry(), false)).ToList();

            // Already attached entries start checked and unattached ones unchecked, so every item
            // holds its current state before the saved requests are replayed.
            prodList.AddRange(ModuleData.ListPayPlanProductionEntries.Select(x => new PayPlanModuleAddProcedureXItem(x, true)).ToList());

            // go through and restore all saved production entries for the plan
            prodList.Where(x => ModuleData.ListAttachedProductionRequest.Exists(y => y.PriKeyType == x.Prod.PriKeyType && y.PriKey == x.Prod.PriKey))
                .ForEach(x => x.AddToPlan = true);

            // Removal requests run after attach requests, so an entry found in both lists ends up
            // unchecked.
            prodList.Where(x => ModuleData.ListRemovedProductionRequest.Exists(y => y.PriKeyType == x.Prod.PriKeyType && y.PriKey == x.Prod.PriKey))
                .ForEach(x => x.AddToPlan = false);


            //Production can only be removed from the plan if there are no attached payments

            prodList.ForEach(x => x.CanRemove = !ProductionHasPaymentsOnCharges(x.Prod, ModuleData.ListPaySplitsForCharges));

            // Checked entries come first, then completed ones, then the newest production date.
            // For example, a checked pending entry sorts above an unchecked completed one.
            ListProductionEntriesAll = prodList.OrderByDescending(x => x.AddToPlan).ThenByDescending(x => x.Prod.ProductionStatus == "Completed").ThenByDescending(x => x.Prod.ProductionDate).ToList();
        }



        public IAsyncCommand CloseCommand => SetCommandReentranceBlockAsync(() => CloseCommand, async () =>
        {
            // Unchecked entries whose charges have payments are filtered out here, so they are
            // never sent for removal even when the user clears them.
            var removeProductionCommands = ListProductionEntriesAll.Where(x => !x.AddToPlan && x.CanRemove).Select(x => x.Prod).ToList();
            Injection.Resolve<IPaymentPlans>().RemoveProductionFromPaymentPlanModuleDataX(removeProductionCommands);

            // Every checked entry is sent, including ones that were already attached when the
            // popup opened.
            var addProductionCommands = ListProductionEntriesAll.Where(x => x.AddToPlan).Select(x => x.Prod).ToList();
            Injection.Resolve<IPaymentPlans>().AddProductionToPaymentPlanModuleDataX(addProductionCommands);

            await NavigationManager.Inst.PopPopupAsync(null);
        });



        /// <summary>
        /// Compares the entry's PriKey with AdjNum for adjustments or with ProcNum for procedures.
        /// Either the key type or the link type can choose the branch, and the adjustment branch is
        /// tested first. Any other type returns false, which leaves it removable.
        /// </summary>
        public bool ProductionHasPaymentsOnCharges(PayPlanProductionEntryX productionEntry, List<PaySplitX> listPaySplitsForcharges)
        {
            if(productionEntry.PriKeyType == ProductionTypeX.Adjustment || productionEntry.LinkType == PayPlanLinkTypeX.Adjustment)
            {
                return listPaySplitsForcharges.Any(x=>x.AdjNum == productionEntry.PriKey);
            }
            else if(productionEntry.PriKeyType == ProductionTypeX.Procedure || productionEntry.LinkType == PayPlanLinkTypeX.Procedure)
            {
                return listPaySplitsForcharges.Any(x=>x.ProcNum == productionEntry.PriKey);
            }

            return false;



        }

    }


    public class PayPlanModuleAddProcedureXItem
    {

        
        public bool CanRemove { get; set; }
        public bool AddToPlan { get; set; }
        public PayPlanProductionEntryX Prod { get; set; }

        /// <summary>
        /// isAttached only seeds AddToPlan; CanRemove stays false until the view model sets it.
        /// </summary>
        public PayPlanModuleAddProcedureXItem(PayPlanProductionEntryX productionEntryX, bool isAttached)
        {
            Prod = productionEntryX;
            AddToPlan = isAttached;
        }

    }
}
