/*
 * Shows a patient's payment plans to staff. PassModuleDataToViewModel rebuilds the list from a
 * DynamicPaymentPlanModuleDataX, hiding closed plans unless ShowClosed is set. It also wires item
 * selection so that choosing a plan refreshes it from the server and opens a summary page. The
 * commands toggle closed plans, delete a plan, create a new plan through an edit page, and pass
 * the plans to the patient signing flow. ModuleData is the shared state that these commands
 * replace before they repopulate the list.
 */
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;
using static PritaVia.Shared.eClipboard.ViewManager;
using PritaVia.Shared.eClipboard.Staff;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Staff
{
    public class PaymentPlanModuleListVM : ViewModelListBase<PaymentPlanX>
    {
        public DynamicPaymentPlanModuleDataX ModuleData { get; set; }

        /// <summary>
        /// Defaults to false, so closed plans stay hidden until the toggle command runs.
        /// </summary>
        public bool ShowClosed { get => GetBindableProperty(()=> ShowClosed, defaultValue: false);
            set => SetBindableProperty(()=> ShowClosed, value); }

        public IAsyncCommand ShowClosedToggle_Command { get => SetCommandReentranceBlockAsync(()=> ShowClosedToggle_Command,
            async () =>
            {
                ShowClosed = !ShowClosed;
                // Clearing the selection means that on tablet or desktop the rebuild invokes
                // OnItemSelected with null, which refreshes with plan number 0.
                ModuleData.PaymentPlanXSelected = null;
                PassModuleDataToViewModel(this, PreferenceXamCache.Inst.CurPatNum, ModuleData);
                RaisePropertyChanged(nameof(ShowClosed));
            }); }

        public IAsyncCommand<PaymentPlanX> DeletePressed_Command { get => SetCommandReentranceBlockAsync(()=> DeletePressed_Command,
            DeletePaymentPlan); }

        async Task DeletePaymentPlan(PaymentPlanX paymentPlanX)
        {
            // If the user answers No, the method returns before the loading page is shown, so
            // there is nothing to hide.
            var answer = await DisplayAlert("Warning", "Are you sure you want to delete this plan?", "Yes", "No");
            if (!answer)
            {
                return;
            }
            await ShowLoadingPage("Deleting payment plan...");
            // The plan is deleted only when an open clinical page or a primary context supplies a
            // view model. That vm, not necessarily this one, receives the refreshed list.
            // Otherwise the loading page is just shown and hidden.
            if (PaymentPlanClinicalVC.IsOpen(out Page page, out PaymentPlanModuleListVM vm) || PaymentPlanClinicalVC.GetPrimaryContext(out page, out vm))
            {
                async Task deletePlan() {
                    // The delete call returns the module data after deletion, and that data is
                    // used to rebuild the list.
                    var moduleData = await Injection.Resolve<IPaymentPlans>().DeletePaymentPlanModuleDataX(paymentPlanX.PayPlanNum);
                    PassModuleDataToViewModel(vm, PreferenceXamCache.Inst.CurPatNum, moduleData);
                }
                await ConnectionManager.Inst.RunWebMethod(deletePlan,
                    async (webEx) =>
                    {
                        Injection.Resolve<IToast>().ShowToastError(webEx.Message);
                    },
                    async (xamEx) =>
                    {
                        Injection.Resolve<IToast>().ShowToastError(xamEx.Message);
                    },
                    async (ex) =>
                    {
                        Injection.Resolve<IToast>().ShowToastError(ex.Message);
                    }, true);
            }
            await HideLoadingPage();
        }

        public IAsyncCommand NewPaymentPlan_Command { get => SetCommandReentranceBlockAsync(()=> NewPaymentPlan_Command,
            async () =>
            {
                await ShowLoadingPage("Creating payment plan...");
                // Stays false unless CreateDynamicPaymentPlan returns without error. After a
                // toasted failure, the command stops once the loading page is hidden.
                var canCreate = false;
                await ConnectionManager.Inst.RunWebMethod(async () => {
                    ModuleData = await Injection.Resolve<IPaymentPlans>().CreateDynamicPaymentPlan(this);
                    canCreate = true;
                },
                    async (webEx) =>
                    {
                        Injection.Resolve<IToast>().ShowToastError(webEx.Message);
                    },
                    async (xamEx) =>
                    {
                        Injection.Resolve<IToast>().ShowToastError(xamEx.Message);
                    },
                    async (ex) =>
                    {
                        Injection.Resolve<IToast>().ShowToastError(ex.Message);
                    }, true);
                await HideLoadingPage();
                if (!canCreate)
                {
                    return;
                }
                var viewModel = new PaymentPlanModuleEditVM();
                await NavigationManager.Inst.PushAsync(new PaymentPlanModuleEditPage(viewModel), true);
                //must refresh data because so much data is created from web method to make a new payment plan
                ModuleData = Injection.Resolve<IPaymentPlans>().GetPaymentPlanModuleDataX();
                // A selected plan still flagged IsNew is cleared by calling
                // DeletePaymentPlanModuleDataX with plan number 0. Failures here are shown as
                // alerts rather than toasts.
                if (ModuleData.PaymentPlanXSelected.IsNew)
                {
                    await ConnectionManager.Inst.RunWebMethod(async () =>
                    {
                        ModuleData = await Injection.Resolve<IPaymentPlans>().DeletePaymentPlanModuleDataX(0);
                    },
                        async (webEx) =>
                        {
                            await DisplayAlert("Error", "A connection error occurred while clearing new payment plan. " +
                                "Make sure your device is connected to the Internet.", "OK");
                        },
                        async (xamEx) =>
                        {
                            await DisplayAlert("Error", xamEx.Message, "OK");
                        },
                        async (ex) =>
                        {
                            await DisplayAlert("Error", "An unknown error occurred while clearing new payment plan.", "OK");
                        }, true);
                }
                // The suspension message comes from whichever ModuleData is current after any
                // clearing above.
                if (!string.IsNullOrWhiteSpace(ModuleData.TransworldSuspensionMsg))
                {
                    await DisplayAlert("Warning", ModuleData.TransworldSuspensionMsg, "Okay");
                }
                PassModuleDataToViewModel(this, PreferenceXamCache.Inst.CurPatNum, ModuleData);
            }); }

        public IAsyncCommand SignPaymentPlan_Command { get => SetCommandReentranceBlockAsync(()=> SignPaymentPlan_Command, 
            async () =>
            {
                // Passes the full ListPaymentPlans, closed plans included, regardless of
                // ShowClosed.
                await Shared.eClipboard.Patient.PaymentPlanListVM.PassPatientToViewModel(PreferenceXamCache.Inst.CurPatNum, true, ModuleData.ListPaymentPlans);
            });}

        public static void PassModuleDataToViewModel(PaymentPlanModuleListVM vm, long patNum, DynamicPaymentPlanModuleDataX moduleData)
        {
            // Clearing first keeps repeated rebuilds from duplicating rows.
            vm.ListItems.Clear();
            vm.ModuleData = moduleData;
            // Each rebuild replaces the previous handler. The handler overwrites the captured
            // moduleData parameter, so later selections use the latest refreshed data.
            vm.OnItemSelected = async (paymentPlan)=>
            {
                await vm.ShowLoadingPage("Loading payment plan...");
                await ConnectionManager.Inst.RunWebMethod(async () => {
                // A null plan maps to plan number 0.
                moduleData = await Injection.Resolve<IPaymentPlans>().RefreshPaymentPlanModuleDataX(paymentPlan?.PayPlanNum ?? 0);
                vm.SetBindableProperty(() => vm.SelectedItem, paymentPlan);
                // The override is set before OpenSecondaryPage so that the secondary page is built
                // with a PaymentPlanModuleSummaryVM.
                PaymentPlanClinicalVC.CreateVM2Override = ()=>
                {
                    return new PaymentPlanModuleSummaryVM();
                };
                await PaymentPlanClinicalVC.OpenSecondaryPage(moduleData.PaymentPlanXSelected);
                },
                    async (webEx) =>
                    {
                        Injection.Resolve<IToast>().ShowToastError(webEx.Message);
                    },
                    async (xamEx) =>
                    {
                        Injection.Resolve<IToast>().ShowToastError(xamEx.Message);
                    },
                    async (ex) =>
                    {
                        Injection.Resolve<IToast>().ShowToastError(ex.Message);
                    }, true);
                await vm.HideLoadingPage();
            };
            // With ShowClosed false, a plan whose IsClosed is true is skipped. doSelectItem false
            // keeps adding rows from firing selection.
            moduleData.ListPaymentPlans
                .FindAll(x=>vm.ShowClosed || !x.IsClosed)
                .ForEach(x => vm.AddItem(x, doSelectItem: false));
            // Only on tablet or desktop, the current selection is opened at once, and ListItems is
            // raised so that the view rebinds.
            if (Device.Idiom.In(TargetIdiom.Tablet, TargetIdiom.Desktop))
            {
                vm.OnItemSelected?.Invoke(moduleData?.PaymentPlanXSelected);
                vm.RaisePropertyChanged(nameof(vm.ListItems));
            }
        }
    }
}
