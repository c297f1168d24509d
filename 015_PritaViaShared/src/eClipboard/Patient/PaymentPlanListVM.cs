/*
 * Keeps a list of payment plans for one patient, each backed by a local file.
 * PassPayPlanToViewModel opens or reuses the list page and replaces any entry with the same plan
 * number, deleting that entry's old file. The removal paths delete the entry and its file, clear
 * the plan's device setting in the background, and choose a new selection. Pushing the page sets
 * the device's patient from PatNum, and popping it clears temporary storage and that patient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PritaVia.Base;
using Xamarin.Forms;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamPage(Animated: false)]
	public class PaymentPlanListVM : ViewModelListBase<PaymentPlanX> {
		public long PatNum { get; set; }

		public PaymentPlanListVM() {

		}

		public static async Task PassPayPlanToViewModel(long patNum, string localPath, long planNum, DateTime planDate, string patName) {
			// When the page isn't open yet, its primary page is built, given the patient number
			// and shown before the plan is added.
			if(!ViewManager.PaymentPlanVC.IsOpen(out _, out PaymentPlanListVM ppListVM)) {
				Page page = ViewManager.PaymentPlanVC.GetPrimaryPage(out ppListVM);
				ppListVM.PatNum = patNum;
				NavigationManager.Inst.SetDetailPage(page);
			}
			
			// On tablet or desktop, a plan added to an empty list is selected.
			bool doSelect = Device.Idiom.In(TargetIdiom.Tablet, TargetIdiom.Desktop) && (ppListVM.ListItems==null || ppListVM.ListItems.Count==0);
			if(ppListVM.ListItems != null && ppListVM.ListItems.Count > 0 && ppListVM.ListItems.Any(x=>x.PayPlanNum==planNum)) {
				PaymentPlanX existing = ppListVM.ListItems.FirstOrDefault(x=>x.PayPlanNum==planNum);
				ppListVM.ListItems.Remove(existing);
				await StorageManager.TryRemoveFile(existing.LocalPath);
				// A replacement is selected only if the plan it replaces was selected, on any
				// device.
				doSelect = ppListVM.WasItemSelected(existing);
			}
			ppListVM.AddItem(new PaymentPlanX() {
				LocalPath=localPath,
				PayPlanNum=planNum,
				PlanDate=planDate,
				Heading = $"Payment Plan for {patName}",
			},doSelect);
		}

		/// <summary>
		/// Reentrance is blocked so a second tap can't start while a removal is awaited; an unknown
		/// path only shows an error toast.
		/// </summary>
		public IAsyncCommand<string> RemovePaymentPlan => SetCommandReentranceBlockAsync(()=>RemovePaymentPlan,async (string path)=> {
			PaymentPlanX paymentPlan = ListItems.FirstOrDefault(x=>x.LocalPath==path);
			if(paymentPlan==null) {
				Injection.Resolve<IToast>().ShowToastError("Error removing Payment Plan.");
				return;
			}
			await RemovePaymentPlanHelper(paymentPlan);
		});

		public async Task TryRemovePaymentPlan(long planNum) {
			PaymentPlanX paymentPlan = ListItems.FirstOrDefault(x=>x.PayPlanNum==planNum);
			if(paymentPlan==null) {
				return;
			}
			await RemovePaymentPlanHelper(paymentPlan);
			Injection.Resolve<IToast>().ShowToastError("Payment Plan is no longer available.",ToastLength.Long);
		}

		public async Task RemovePaymentPlanHelper(PaymentPlanX paymentPlan, bool doReSelect=true) {
			ListItems.Remove(paymentPlan);
			await StorageManager.TryRemoveFile(paymentPlan.LocalPath);
			// Not awaited, so the removal doesn't wait on this call and its outcome isn't observed
			// here.
			TaskEx.FireAndForget(ViewManager.TrySetPaymentPlanMobileAppDevice(0,paymentPlan.PayPlanNum));
			if(!doReSelect) {
				return;
			}
			// If the removed plan was selected and others remain, the first remaining plan becomes
			// selected.
			if(WasItemSelected(paymentPlan) && ListItems.Count > 0) {
				SelectedItem = ListItems.ElementAt(0);
				return;
			}
			if(ListItems.Count == 0 && IsRunningOnTablet) { //Fallback when there are no more PPs for this patient.
				SelectedItem = new PaymentPlanX() { 
					LocalPath = "",
				};
			}
		}

		public override async Task OnPagePushed() {
			//Just set no matter what because the mobile app device patient could have changed without this device knowing.
			await ConnectionManager.Inst.RunWebMethod(
				webMethod: async () => {
					await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(PatNum);
				},
				webExceptionMethod: async (webEx)=> {
					await DisplayAlert("Error","A connection error occurred while setting the device's patient. Make sure your device is connected to the Internet.","OK");
				},
				xamExceptionMethod: async (xamEx) => {
					await DisplayAlert("Error",xamEx.Message,"OK");
				},
				otherExceptionMethod: async (ex)=> {
					await DisplayAlert("Error","An unknown error occurred while setting the device's patient.","OK");
				},
				isFromUserInput: true);
		}

		public override async Task OnPagePopped() {
			// Both cleanups run at once, and each swallows its own exceptions, so one failing
			// doesn't stop the other.
			await Task.WhenAll(
				ODException.SwallowAnyException(async ()=> {
					await StorageManager.ClearDirectory(DirectoryType.Temporary);
				}),
				ODException.SwallowAnyException(async ()=> {
					await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
				})
			);
		}
	}
}
