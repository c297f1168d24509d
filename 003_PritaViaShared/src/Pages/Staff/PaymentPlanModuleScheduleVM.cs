/*
 * Backs a staff screen showing a payment plan's charge schedule and header totals. The constructor
 * splits ModuleData's expected charges into due and estimated lists and then calls RefreshData.
 * RefreshData builds the bound charge collection, merging the lists through the IPaymentPlans
 * service, and recomputes the totals. Toggling DoShowHistoric runs RefreshData again, so due
 * charges join or leave the shown list.
 */
using System;
using System.Collections.Generic;
using PritaVia.Base;
using Xamarin.Forms;
using RenneRen;
using System.Linq;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared.Pages.Staff
{
    public class PaymentPlanModuleScheduleVM : ViewModelBase
    {
        public List<PayPlanChargeX> ListPayPlanChargesDue
        {
            get => GetBindableProperty<List<PayPlanChargeX>>(() => ListPayPlanChargesDue);
            set => SetBindableProperty(() => ListPayPlanChargesDue, value);
        }
        public List<PayPlanChargeX> ListPayPlanChargesEstimated
        {
            get => GetBindableProperty<List<PayPlanChargeX>>(() => ListPayPlanChargesEstimated);
            set => SetBindableProperty(() => ListPayPlanChargesEstimated, value);
        }
        /// <summary>
        /// Each assignment stores the value and then calls RefreshData, so the list follows the
        /// toggle.
        /// </summary>
        public bool DoShowHistoric
        {
            get => GetBindableProperty<bool>(() => DoShowHistoric);
            set { 
                SetBindableProperty(() => DoShowHistoric, value);
                RefreshData();
            }
        }

        public CustomObservableCollection<PayPlanChargeX> ListPayPlanCharges
        {
            get => GetBindableProperty<CustomObservableCollection<PayPlanChargeX>>(() => ListPayPlanCharges);
            set => SetBindableProperty(() => ListPayPlanCharges, value);
        }

        [ODBindableProperty("PaymentPlan")]
        public DynamicPaymentPlanModuleDataX ModuleData
        {
            get => GetBindableProperty<DynamicPaymentPlanModuleDataX>(() => ModuleData);
            set => SetBindableProperty(() => ModuleData, value);
        }

        /// <summary>
        /// Falls back to a new PaymentPlanX when ModuleData or its selected plan is null, so
        /// bindings and the Notes alert still get an object.
        /// </summary>
        public PaymentPlanX PaymentPlan
        {
            get => ModuleData?.PaymentPlanXSelected ?? new PaymentPlanX();
        }

        public double TotalDue
        {
            get => GetBindableProperty<double>(() => TotalDue);
            set => SetBindableProperty(() => TotalDue, value);
        }

        public double PrinicipalPaid
        {
            get => GetBindableProperty<double>(() => PrinicipalPaid);
            set => SetBindableProperty(() => PrinicipalPaid, value);
        }

        public double TotalPaid
        {
            get => GetBindableProperty<double>(() => TotalPaid);
            set => SetBindableProperty(() => TotalPaid, value);
        }

        public double PayPlanTxTotal
        {
            get => GetBindableProperty<double>(() => PayPlanTxTotal);
            set => SetBindableProperty(() => PayPlanTxTotal, value);
        }
        public double PayPlanTxCompletedTotal
        {
            get => GetBindableProperty<double>(() => PayPlanTxCompletedTotal);
            set => SetBindableProperty(() => PayPlanTxCompletedTotal, value);
        }
        public double PayPlanTotalCost
        {
            get => GetBindableProperty<double>(() => PayPlanTotalCost);
            set => SetBindableProperty(() => PayPlanTotalCost, value);
        }


        public PaymentPlanModuleScheduleVM(DynamicPaymentPlanModuleDataX moduleData)
        {
            ModuleData = moduleData;
            // Charges with a nonzero PayPlanChargeNum count as due and those with zero as
            // estimated. Both lists must exist before RefreshData runs, because it reads both.
            ListPayPlanChargesDue = moduleData.ListPayPlanChargesExpected.FindAll(x => x.PayPlanChargeNum != 0);
            ListPayPlanChargesEstimated = moduleData.ListPayPlanChargesExpected.FindAll(x => x.PayPlanChargeNum == 0);
            RefreshData();
        }

        public IAsyncCommand NotesTapped_Command => SetCommandReentranceBlockAsync(() => NotesTapped_Command, async () =>
        {
            await DisplayAlert("Notes", PaymentPlan.Note, "Okay");
        });

        public IAsyncCommand SummaryInfo_Command => SetCommandReentranceBlockAsync(() => SummaryInfo_Command, async () =>
        {
            await DisplayAlert("Summary", "This summary considers charges that can be hidden by toggling 'Show Historic'.", "Okay");
        });

        public void RefreshData()
        {
            var outlist = new List<PayPlanChargeX>();
            // Due charges go in ahead of estimated ones, so the merge gets them in that order.
            if (DoShowHistoric)
            {//Add all due charges that exist in the table.
                outlist.AddRange(ListPayPlanChargesDue);
            }
            //Add regular estimated charges.
            outlist.AddRange(ListPayPlanChargesEstimated);
            // A new collection replaces the old one instead of being edited in place, so the
            // setter raises the change for the list.
            ListPayPlanCharges = new CustomObservableCollection<PayPlanChargeX>(Injection.Resolve<IPaymentPlans>().MergePayPlanCharges(outlist));
            //Update header totals.
            PayPlanTxTotal = ModuleData.ListPayPlanProductionEntries.Sum(x => x.AmountOverride != 0 ? (double)x.AmountOverride : (double)x.AmountOriginal);
            // These totals read only ModuleData and the estimated list, not DoShowHistoric.
            PayPlanTxCompletedTotal = ModuleData.PaymentPlanXSelected.CompletedAmt;
            TotalPaid = ModuleData.ListPaySplits.Sum(x => x.SplitAmt);
            // Gives 0 when the selected plan's number isn't found in ListPaymentPlans.
            PrinicipalPaid = ModuleData.ListPaymentPlans.FirstOrDefault(x => x.PayPlanNum == PaymentPlan.PayPlanNum)?.PrincipalPaid ?? 0;
            // Principal plus interest of the database charges, less every pay split. For example,
            // charges of 300+20 and 100+5 with splits of 150 give 275.
            TotalDue = ModuleData.ListPayPlanChargesDB.Sum(x => x.Principal + x.Interest) - ModuleData.ListPaySplits.Sum(x => x.SplitAmt);
            // Adds the estimated charges' interest to the production total. For example, 2000 plus
            // interest of 40 and 35 gives 2075.
            PayPlanTotalCost = PayPlanTxTotal + ListPayPlanChargesEstimated.Sum(x => x.Interest);
        }

    }
}
