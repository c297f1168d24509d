/*
 * Shows a payment plan summary and backs its three action buttons. The view model loads its module
 * data from the injected IPaymentPlans service, and the plan, terms and charge properties below
 * are all computed from that one object. Edit reloads the data, and close-out fetches new data
 * from the service; each then hands it to the list view model of the open or primary clinical
 * context. Preview opens a schedule page built from the current data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using PritaVia.Base;
using WeldaNex;
using RenneRen;
using static PritaVia.Shared.eClipboard.ViewManager;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared.Pages.Staff {

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanModuleSummaryView : ContentViewBase {
		/// <summary>
		/// The view takes the view model of the plan selected from its page (as the split page
		/// controller creates it), so each tap handler casts BindingContext back to read the command it fires.
		/// </summary>
		public PaymentPlanModuleSummaryView () {
			InitializeComponent ();
			// A lambda is passed rather than the command itself, so BindingContext is read each
			// time the lambda is invoked, not when the view is constructed.
			ViewModelBase.AddTapGestureRecogniser(btnCloseOutContainer, () => ((PaymentPlanModuleSummaryVM)BindingContext).MoreOptionsCloseOut_Command);
			ViewModelBase.AddTapGestureRecogniser(btnEditContainer, () => ((PaymentPlanModuleSummaryVM)BindingContext).MoreOptionsEdit_Command);
			ViewModelBase.AddTapGestureRecogniser(btnPreviewContainer, () => ((PaymentPlanModuleSummaryVM)BindingContext).MoreOptionsPreview_Command);
		}
	}

	public class PaymentPlanModuleSummaryVM : ViewModelBase, ISingleSelectionView<PaymentPlanX> {
		/// <summary>
		/// The names listed here match the computed properties below that read from ModuleData.
		/// </summary>
		[ODBindableProperty("ListPayPlanChargesDue", "PayPlanChargeUpcoming", "PaymentPlanTerms", "SelectedItem")]
		public DynamicPaymentPlanModuleDataX ModuleData { get { return GetBindableProperty<DynamicPaymentPlanModuleDataX>(() => ModuleData, new DynamicPaymentPlanModuleDataX()); } set { SetBindableProperty<DynamicPaymentPlanModuleDataX>(() => ModuleData, value); } }
		/// <summary>
		/// The getter never returns null: a missing ModuleData or a missing selection falls back to
		/// a new PaymentPlanX.
		/// </summary>
		public PaymentPlanX SelectedItem { get { return ModuleData?.PaymentPlanXSelected ?? new PaymentPlanX(); } set { SetBindableProperty<PaymentPlanX>(() => SelectedItem, ModuleData?.PaymentPlanXSelected ?? new PaymentPlanX()); } }
		public PaymentPlanTermsX PaymentPlanTerms { get { return ModuleData?.PaymentPlanTerms ?? new PaymentPlanTermsX(); } }
		public List<PayPlanChargeX> ListPayPlanChargesDue {
			get {
				// Keeps only charges whose Payment differs from Principal plus Interest by at
				// least 0.001. For example, Payment 100 with Principal 90 and Interest 10 is
				// dropped, while Payment 50 is kept. A null list gives an empty list.
				return ModuleData?.ListPayPlanChargesDB?
					.FindAll(x => !(Math.Abs(x.Payment - (x.Principal + x.Interest))<0.001))
					?? new List<PayPlanChargeX>();
			}
		}
		/// <summary>
		/// Uses a strict comparison, so a charge dated today is skipped. It returns the first match
		/// in list order, or null when there is none.
		/// </summary>
		public PayPlanChargeX PayPlanChargeUpcoming => ModuleData?.ListPayPlanChargesExpected?.FirstOrDefault(x => x.ChargeDate > DateTime.Today);

		public PaymentPlanModuleSummaryVM() {
			ModuleData = Injection.Resolve<IPaymentPlans>().GetPaymentPlanModuleDataX();
		}


		public IAsyncCommand MoreOptionsEdit_Command => SetCommandReentranceBlockAsync(() => MoreOptionsEdit_Command, MoreOptionsEdit);
		async Task MoreOptionsEdit() {
			PaymentPlanModuleEditVM ppEditVM = new PaymentPlanModuleEditVM();
			await NavigationManager.Inst.PushAsync(new PaymentPlanModuleEditPage(ppEditVM), true);
			// Once the push is awaited, the data is fetched again so that any edits show here. It
			// is also sent to the list view model when one is found.
			ModuleData = Injection.Resolve<IPaymentPlans>().GetPaymentPlanModuleDataX();
			// GetPrimaryContext is tried only when IsOpen returns false. Either call fills page
			// and vm.
			if (PaymentPlanClinicalVC.IsOpen(out Page page, out PaymentPlanModuleListVM vm) || PaymentPlanClinicalVC.GetPrimaryContext(out page, out vm)) {
				PaymentPlanModuleListVM.PassModuleDataToViewModel(vm, PreferenceXamCache.Inst.CurPatNum, ModuleData);
			}
		}


		#region Closeout

		public IAsyncCommand MoreOptionsCloseOut_Command => SetCommandReentranceBlockAsync(() => MoreOptionsCloseOut_Command, MoreOptionsCloseOut);
		async Task MoreOptionsCloseOut() {
			// Without a selected plan, no confirmation is asked and nothing is closed.
			bool doProceed = ModuleData.PaymentPlanXSelected != null;

			if (doProceed) {
				doProceed = await DisplayAlert("Warning", "Are you sure you want to close this plan?", "Yes", "No");
			}

			if (doProceed) {
				PaymentPlanModuleListVM vm = null;
				// The loading page is hidden below whether or not a clinical context is found.
				// Web, Xamarin and other errors are each handled by a toast of their message
				// rather than thrown.
				await ShowLoadingPage("Closing payment plan...");
				if (PaymentPlanClinicalVC.IsOpen(out Page page, out vm) || PaymentPlanClinicalVC.GetPrimaryContext(out page, out vm)) {
					await ConnectionManager.Inst.RunWebMethod(async () => {
						// The closed-out data goes only to the list view model. This view model's
						// own ModuleData is not updated here.
						DynamicPaymentPlanModuleDataX moduleData = await Injection.Resolve<IPaymentPlans>().CloseoutPaymentPlanModuleDataX();
						PaymentPlanModuleListVM.PassModuleDataToViewModel(vm, PreferenceXamCache.Inst.CurPatNum, moduleData);
					}, 
					async (webEx) => {
						Injection.Resolve<IToast>().ShowToastError(webEx.Message);
					},
					async (xamEx) => {
						Injection.Resolve<IToast>().ShowToastError(xamEx.Message);
					},
					async (ex) => {
						Injection.Resolve<IToast>().ShowToastError(ex.Message);
					},
					true);
				}
				await HideLoadingPage();
			}
		}
		#endregion Closeout


		#region Preview
		public IAsyncCommand MoreOptionsPreview_Command => SetCommandReentranceBlockAsync(() => MoreOptionsPreview_Command, MoreOptionsPreview);
		async Task MoreOptionsPreview() {
			// The schedule view model is given the current ModuleData, with no reload first.
			PaymentPlanModuleScheduleVM PaymentPlanModuleScheduleVM = new PaymentPlanModuleScheduleVM(ModuleData);
			Page page = new PaymentPlanModuleSchedulePage(PaymentPlanModuleScheduleVM);
			await NavigationManager.Inst.PushAsync(page,false);
		}
		#endregion Preview
	}
}
