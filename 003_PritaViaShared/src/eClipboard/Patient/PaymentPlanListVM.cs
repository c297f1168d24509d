/*
 * A view model for a patient's payment plans in the eClipboard flow. Static entry points find or
 * open the page through ViewManager.PaymentPlanVC. They then either add one plan file or replace
 * the whole list with plans that are passed in or fetched through IPaymentPlans. Removal drops the
 * item, deletes its local file, updates the plan's device record and moves the selection. Pushing
 * the page sets the device's patient; popping it clears the plans directory and, unless clinical,
 * the device's patient.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using RenneRen;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Patient
{
  [XamPage(22, false)]
  public class PaymentPlanListVM : ViewModelListBase<PaymentPlanX>
  {
    public long PatNum { get; set; }
    public bool IsClinical { get; set; } = false;

    public PaymentPlanListVM()
    {
    }

    #region Main View

    public static async Task PassPayPlanToViewModel(long patNum, string localPath, long planNum, DateTime planDate, string patName)
    {
      // When the page is not open, a fresh view model gets the patient number and is shown as the
      // detail page rather than pushed.
      if (!ViewManager.PaymentPlanVC.IsOpen(out Page page, out PaymentPlanListVM vm))
      {
        page = ViewManager.PaymentPlanVC.GetPrimaryPage(out vm);
        vm.PatNum = patNum;
        NavigationManager.Inst.SetDetailPage(page);
      }

      // True only on tablet or desktop with an empty list, so the first plan added there becomes
      // the selected item.
      var hasInitialItemSelected = Device.Idiom.In(TargetIdiom.Tablet, TargetIdiom.Desktop) 
        && (vm.ListItems == null || vm.ListItems.Count == 0);

      // A plan already listed under the same number is replaced rather than duplicated. Its old
      // file is deleted and its selection state carries over: if plan 5 was selected and arrives
      // again, the new entry is selected.
      if (vm.ListItems != null && vm.ListItems.Count > 0 && vm.ListItems.Any(x => x.PayPlanNum == planNum))
      {
        var paymentPlan = vm.ListItems.FirstOrDefault(x => x.PayPlanNum == planNum);
        vm.ListItems.Remove(paymentPlan);
        await StorageManager.TryRemoveFile(paymentPlan.LocalPath);
        hasInitialItemSelected = vm.WasItemSelected(paymentPlan);
      }

      vm.AddItem(new PaymentPlanX { 
        LocalPath = localPath,
        PayPlanNum = planNum,
        PlanDate = planDate,
        Heading = $"Payment Plan for {patName}"
      }, doSelectItem: hasInitialItemSelected);
    }

    public static async Task PassPatientToViewModel(long patNum, bool isClinical = false, List<PaymentPlanX> listPaymentPlansForPat = null)
    {
      // The controller's IsClinical is set before the page is looked up or created; the view
      // model's copy is set further down.
      ViewManager.PaymentPlanVC.IsClinical = isClinical;
      if (!ViewManager.PaymentPlanVC.IsOpen(out Page page, out PaymentPlanListVM vm))
      {
        page = ViewManager.PaymentPlanVC.GetPrimaryPage(out vm);
        vm.PatNum = patNum;
        await NavigationManager.Inst.PushAsync(page);
        page = null;
      }

      var paymentPlanXes = new CustomObservableCollection<PaymentPlanX>();
      // A null list means plans are fetched from the service; a null or empty result leaves the
      // collection empty.
      if (listPaymentPlansForPat == null)
      {
        var paymentPlanList = await Injection.Resolve<Staff.IPaymentPlans>().GetPaymentPlanListForPatient(patNum);
        if (paymentPlanList != null && paymentPlanList.Count > 0)
        {
          paymentPlanList.ForEach(x => paymentPlanXes.Add(x));
        }
        paymentPlanList = null;
      } 
      else 
      {
        paymentPlanXes = new CustomObservableCollection<PaymentPlanX>(listPaymentPlansForPat);
      }

      vm.ListItems = paymentPlanXes;
      vm.IsClinical = isClinical;
      var hasInitialItemSelected = Device.Idiom.In(TargetIdiom.Tablet, TargetIdiom.Desktop) 
        && (vm.ListItems == null || vm.ListItems.Count == 0);
      if (hasInitialItemSelected) {
        vm.SelectedItem = vm.ListItems?.FirstOrDefault();
      }

    }

    /// <summary>
    /// Reentrance-blocked, so repeated taps can't start overlapping removals. The plan is matched
    /// by its local file path, and a toast error is shown when no plan matches.
    /// </summary>
    public IAsyncCommand<string> RemovePaymentPlan => SetCommandReentranceBlockAsync<string>(() => RemovePaymentPlan, async (path) =>
    {
      var paymentPlan = ListItems.FirstOrDefault(x => x.LocalPath == path);
      if (paymentPlan == null)
      {
        Injection.Resolve<IToast>().ShowToastError("Error removing Payment Plan.");
        return;
      }

      await RemovePaymentPlanHelper(paymentPlan, true);
    });

    /// <summary>
    /// Returns silently when the plan is not listed; otherwise it removes the plan and shows a long
    /// toast saying it is gone.
    /// </summary>
    public async Task TryRemovePaymentPlan(long planNum)
    {
      var paymentPlan = ListItems.FirstOrDefault(x => x.PayPlanNum == planNum);
      if (paymentPlan == null)
      {
        return;
      }

      await RemovePaymentPlanHelper(paymentPlan, true);
      Injection.Resolve<IToast>().ShowToastError("Payment Plan is no longer available.", ToastLength.Long);
    }

    public async Task RemovePaymentPlanHelper(PaymentPlanX paymentPlan, bool doReSelect = true)
    {
      //Remove the item
      ListItems.Remove(paymentPlan);
      await StorageManager.TryRemoveFile(paymentPlan.LocalPath);
      // Not awaited, so removal and reselection don't wait on this call.
      TaskEx.FireAndForget(ViewManager.TrySetPaymentPlanMobileAppDevice(0, paymentPlan.PayPlanNum));

      if (!doReSelect)
      {
        return;
      }

      // Checked after the item is removed. A selected plan hands selection to the first remaining
      // one; an empty list on a tablet selects a placeholder with an empty path.
      bool isItemSelected = WasItemSelected(paymentPlan);
      if (isItemSelected && ListItems.Count > 0)
      {
        SelectedItem = ListItems.ElementAt(0);
      }
      else if (ListItems.Count == 0 && IsRunningOnTablet)
      {
        SelectedItem = new PaymentPlanX { LocalPath = "" };
      }
    }

    #endregion Main View

    public override async Task OnPagePushed()
    {
      // Each failure kind (web, Xamarin, other) gets its own alert instead of propagating.
      await ConnectionManager.Inst.RunWebMethod(async () => {
        await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(PatNum);
      }, async (webEx) => {
        await DisplayAlert("Error", "A connection error occurred while setting the device's patient. Make sure your device is connected to the Internet.", "OK");
      }, async (xamEx) => {
        await DisplayAlert("Error", xamEx.Message, "OK");
      }, async (ex) => {
        await DisplayAlert("Error", "An unknown error occurred while setting the device's patient.", "OK");
      }, true);
    }

    public override async Task OnPagePopped()
    {
      // Cleanup tasks run concurrently and swallow exceptions, so one failing doesn't stop the
      // other.
      var listTaskOnPagePopped = new List<Task>();
      listTaskOnPagePopped.Add(ODException.SwallowAnyException(async () => {
        await StorageManager.ClearDirectory(DirectoryType.EClipboardPaymentPlans);
      }));
      if(!IsClinical){
        listTaskOnPagePopped.Add(ODException.SwallowAnyException(async () => {
          await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
        }));
      }
      await Task.WhenAll(listTaskOnPagePopped);
    }
  }
}
