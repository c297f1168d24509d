/*
 * Backs the payment plan page: the sign command collects a patient signature, sends it with the
 * plan number through a loading-wrapped web call, then reports the outcome by toast. On success
 * the detail page is replaced with a new CheckinPage. When the call's third handler runs, an alert
 * is shown and the plan is dropped through RemovePaymentPlan, which hands the removal to the list
 * view model.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Patient
{
    /// <summary>
    /// Master-Detail of Payment Plan page
    /// </summary>
    [XamPage(XamPageItem.PaymentPlan, false)]
    [SplitPage(true)]
    public class PaymentPlanVM : ViewModelBase, ISingleSelectionView<PaymentPlanX>
    {
        [ODBindableProperty("SelectedItemPP")]
        public PaymentPlanX SelectedItem
        {
            get { return GetBindableProperty(() => SelectedItem); }
            set { SetBindableProperty(() => SelectedItem, value); }
        }

        #region Public
        /// <summary>
        /// Reads and writes the same bindable property as SelectedItem, so both names always hold
        /// one value.
        /// </summary>
        public PaymentPlanX SelectedItemPP
        {
            get { return GetBindableProperty(() => SelectedItem); }
            set { SetBindableProperty(() => SelectedItem, value); }
        }
        public IAsyncCommand<PaymentPlanX> SignPaymentPlan =>
            SetCommandReentranceBlockAsync<PaymentPlanX>(() => SignPaymentPlan, async paymentPlan =>
            {
                await ViewManager.ShowSignatureBox(async signaturePatient =>
                {
                    // Stays empty unless the web or general exception handler fills it, and is the
                    // error toast text when the call fails.
                    string error = "";
                    bool isSuccessful =
                    await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Saving signed Payment Plan",
                    async () => await Injection.Resolve<ICheckinStart>().SignPaymentPlan(paymentPlan.PayPlanNum, signaturePatient),
                        async webEx => error = "Error while saving signed Payment Plan: " + webEx.Message,
                        async xamEx =>
                        {
                            await DisplayAlert("Attention", xamEx.Message, "OK");
                            await RemovePaymentPlan(paymentPlan);
                        },
                        async genEx => error = "Error while saving signed Payment Plan: " + genEx.Message);
                    // On failure the current page stays; only a successful save moves to the
                    // check-in page.
                    if (!isSuccessful)
                    {
                        Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Short);
                        return;
                    }
                    Injection.Resolve<IToast>().ShowToastSuccess("Successfully signed Payment Plan.", ToastLength.Short);
                    NavigationManager.Inst.SetDetailPage(new CheckinPage());
                }, "Patient Signature...");
            });

        public IAsyncCommand<string> OpenPdfExternal =>
            SetCommandReentranceBlockAsync<string>(() => OpenPdfExternal, async path =>
            {
                // Passes the given path to the resolved document viewer for preview.
                Injection.Resolve<IDocumentViewer>().OpenPreviewFile(path);
            });

        #endregion

        #region Methods
        public async Task RemovePaymentPlan(PaymentPlanX paymentPlan)
        {
            // The open list page's view model does the removal. On a phone this page is popped
            // first; on a tablet it is not, and the tablet flag is passed on to the helper.
            ViewManager.PaymentPlanVC.IsOpen(out Page page, out PaymentPlanListVM vm);
            if (!IsRunningOnTablet)
            {
                await NavigationManager.Inst.PopAsync();
            }
            await vm.RemovePaymentPlanHelper(paymentPlan, IsRunningOnTablet);
        }
        #endregion
    }
}
