/*
 * Holds one patient's payment plans as a selectable list on a clipboard page. The two static entry
 * points first open the page if it is not already open and set PatNum, then change the view
 * model's ListItems: one replaces the whole list with the plans fetched for the patient, the other
 * adds or replaces a single plan. Removing a plan deletes its local file and tells the other
 * device without waiting for a reply. Pushing the page sets the device's patient from PatNum, and
 * popping it clears the payment plan directory and that patient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

// ReSharper disable once CheckNamespace
namespace PritaVia.Shared.eClipboard.Patient
{
	[XamPage(22, false)]
	public class PaymentPlanListVM : ViewModelListBase<PaymentPlanX>
	{
		public long PatNum { get; set; }

		public PaymentPlanListVM(){}

		/// <summary>
		/// Replaces any plan with the same number: the old entry leaves the list and its file is
		/// deleted. If the old entry was selected, the new one is selected when it is added. On a
		/// closed page this sets the detail page rather than pushing it.
		/// </summary>
		public static async Task PassPayPlanToViewModel(long patNum, string localPath, long planNum, DateTime planDate, string patName) {
			Page page;
			if(!ViewManager.PaymentPlanVC.IsOpen(out page,out PaymentPlanListVM viewmodel)){
				Page primaryPage=ViewManager.PaymentPlanVC.GetPrimaryPage(out viewmodel);
				viewmodel.PatNum=patNum;
				NavigationManager.Inst.SetDetailPage(primaryPage);
			}

			// For example, on a desktop with an empty list this is true, so the first plan added
			// becomes selected.
			var selectOnAdd=Device.Idiom.In(TargetIdiom.Desktop,TargetIdiom.TV) 
				&& (viewmodel.ListItems==null||viewmodel.ListItems.Count==0);

			if(viewmodel.ListItems!=null && viewmodel.ListItems.Count>0 && viewmodel.ListItems.Any(x=>x.PayPlanNum==planNum)){
				var paymentPlanToDelete=viewmodel.ListItems.FirstOrDefault(x=>x.PayPlanNum==planNum);

				viewmodel.ListItems.Remove(paymentPlanToDelete);

				await StorageManager.TryRemoveFile(paymentPlanToDelete.LocalPath);

				selectOnAdd|=viewmodel.WasItemSelected(paymentPlanToDelete);
			}

			viewmodel.AddItem(new PaymentPlanX 
			{ 
				LocalPath=localPath,
				PayPlanNum=planNum,
				PlanDate=planDate,
				Heading=$"Payment Plan for {patName}"
			},selectOnAdd);
		}

		/// <summary>
		/// A null or empty fetch result still gives a new, empty collection, so stale items never
		/// remain in the list.
		/// </summary>
		public static async Task PassPatientToViewModel(long patNum){
			Page page;
			if(!ViewManager.PaymentPlanVC.IsOpen(out page,out PaymentPlanListVM viewmodel)){
				Page primaryPage=ViewManager.PaymentPlanVC.GetPrimaryPage(out viewmodel);
				viewmodel.PatNum=patNum;
				await NavigationManager.Inst.PushAsync(primaryPage);
			}

			var paymentPlanXes=new CustomObservableCollection<PaymentPlanX>();

			var paymentPlans=await Injection.Resolve<IPaymentPlans>().GetPaymentPlanListForPatient(patNum);

			if(paymentPlans!=null && paymentPlans.Count>0){
				paymentPlans.ForEach(x=>{
					paymentPlanXes.Add(x);
				});
			}

			viewmodel.ListItems=paymentPlanXes;

			if(Device.Idiom.In(TargetIdiom.Desktop,TargetIdiom.TV) && 
				(viewmodel.ListItems==null||viewmodel.ListItems.Count==0))
			{
				viewmodel.SelectedItem=viewmodel.ListItems?.FirstOrDefault();
			}
		}

		/// <summary>
		/// Finds the plan by its local file path. If no plan matches, an error toast is shown and
		/// nothing is removed.
		/// </summary>
		public IAsyncCommand<string> RemovePaymentPlan => base.SetCommandReentranceBlockAsync(()=>RemovePaymentPlan, async (path)=>{
			var paymentPlan=ListItems.FirstOrDefault(x=>x.LocalPath==path);

			if(paymentPlan==null){
				Injection.Resolve<IToast>().ShowToastError("Error removing Payment Plan.",ToastLength.Short);
				return;
			}

			await RemovePaymentPlanHelper(paymentPlan);
		});

		/// <summary>
		/// Returns silently when no plan matches, so the toast only appears after a plan has
		/// actually been removed.
		/// </summary>
		public async Task TryRemovePaymentPlan(long planNum){
			var paymentPlan=ListItems.FirstOrDefault(x=>x.PayPlanNum==planNum);

			if(paymentPlan==null){
				return;
			}

			await RemovePaymentPlanHelper(paymentPlan);

			Injection.Resolve<IToast>().ShowToastError("Payment Plan is no longer available.",ToastLength.Long);
		}

		/// <summary>
		/// With doReSelect false, the selection is left untouched.
		/// </summary>
		public async Task RemovePaymentPlanHelper(PaymentPlanX paymentPlan,bool doReSelect=true){
			ListItems.Remove(paymentPlan);

			await StorageManager.TryRemoveFile(paymentPlan.LocalPath);

			//Tell other device (does not wait for response)
			TaskEx.FireAndForget(ViewManager.TrySetPaymentPlanMobileAppDevice(0,paymentPlan.PayPlanNum));

			if(!doReSelect){
				return;
			}

			// When the removed plan was selected, the selection moves to the first remaining item.
			// If the list is empty on a tablet, a placeholder with an empty LocalPath is selected
			// instead.
			if(WasItemSelected(paymentPlan) && ListItems.Count>0){
				SelectedItem=ListItems.ElementAt(0);
			}
			else if(ListItems.Count==0 && IsRunningOnTablet){
				SelectedItem=new PaymentPlanX {LocalPath=""};
			}
		}

		/// <summary>
		/// Each failure handler reports the error in an alert and does not rethrow it.
		/// </summary>
		public override async Task OnPagePushed()
		{
			await ConnectionManager.Inst.RunWebMethod(async () => {
				await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(PatNum);
			}, async webEx => {
						await DisplayAlert("Error", "A connection error occurred while setting the device's patient. Make sure your device is connected to the Internet.", "OK");
			}, async xamEx => {
						await DisplayAlert("Error", xamEx.Message, "OK");
			}, async ex => {
						await DisplayAlert("Error", "An unknown error occurred while setting the device's patient.", "OK");
			}, true);
		}

		/// <summary>
		/// Both clean-ups run at the same time and swallow their exceptions, so a failure in one
		/// doesn't stop the other.
		/// </summary>
		public override async Task OnPagePopped()
		{
			await Task.WhenAll(
				ODException.SwallowAnyException(async () => await StorageManager.ClearDirectory(DirectoryType.PaymentPlan)),
				ODException.SwallowAnyException(async () => await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice())
			);
		}
	}
}
