/*
 * View model for a payment plan page: when the page is pushed it gets the selected plan's PDF,
 * either from the image cache or by downloading it, and writes it to a cached file whose path it
 * stores on the plan. Its sign command takes a patient signature and sends it through a web
 * method. On success it shows a toast and moves to the check-in page. On an XamException it alerts
 * and removes the plan from the open plan list.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;
using Xamarin.Forms;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;
using System.Net;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamPage(11, false)][SplitPage(true)]
	public class PaymentPlanVM:ViewModelBase, ISingleSelectionView<PaymentPlanX> {
		[ODBindableProperty("SelectedItemPP")]
		public PaymentPlanX SelectedItem {
			get { return GetBindableProperty(()=>SelectedItem,null); }
			set { SetBindableProperty(()=>SelectedItem,value); }
		}
		#region ISingleSelectionView
		/// <summary>
		/// Reads and writes the same bindable value as SelectedItem, because both use the
		/// ()=&gt;SelectedItem key.
		/// </summary>
		public PaymentPlanX SelectedItemPP {
			get { return GetBindableProperty(()=>SelectedItem,null); }
			set { SetBindableProperty(()=>SelectedItem,value); }
		}
		public PaymentPlanVM() {
		}
		#endregion ISingleSelectionView
		// METHODS after this line
		#region Signature
		public IAsyncCommand<PaymentPlanX> SignPaymentPlan {
			// The save runs inside the signature box callback. The WebException and general
			// Exception handlers only fill in error text for the toast. The XamException handler
			// alerts the user and removes the plan.
			get { return SetCommandReentranceBlockAsync(()=>SignPaymentPlan, async (paymentPlan) => {
					await ViewManager.ShowSignatureBox(async (signaturePatient) => {
						string error="";
						bool success=await ConnectionManager.Inst.RunWebMethodShowLoading(this,"Saving signed Payment Plan",async () => {
							await Injection.Resolve<ICheckinStart>().SignPaymentPlan(paymentPlan.PayPlanNum,signaturePatient);
						},async (WebException webEx) => {
							error = "Error while saving signed Payment Plan: "+webEx.Message;
						},async (XamException xamEx) => {
							await DisplayAlert("Attention",xamEx.Message,"OK");
							await RemovePaymentPlan(paymentPlan);
						},async (Exception genEx) => {
							error = "Error while saving signed Payment Plan: "+genEx.Message;
						});
						if(!success) {
							Injection.Resolve<IToast>().ShowToastError(error,ToastLength.Long);
						}
						else {
							Injection.Resolve<IToast>().ShowToastSuccess("Successfully signed Payment Plan.",ToastLength.Long);
							// Replaces the detail page only after the signature was saved.
							NavigationManager.Inst.SetDetailPage(new CheckinPage());
						}
					},"Patient Signature...");
				});
			}
		}
		public async Task RemovePaymentPlan(PaymentPlanX paymentPlan) {
			Page junkpage;
			// Acts only while the plan list is open. On a phone that list is a popup that must be
			// popped first. On a tablet it sits in the split master tab.
			if(ViewManager.PaymentPlanVC.IsOpen(out junkpage,out PaymentPlanListVM paymentPlanList)) {//popup or splitmastertab
				if(!IsRunningOnTablet) {//popup
					await NavigationManager.Inst.PopAsync();
				}//else unnecessary
				//same for both:
				await paymentPlanList.RemovePaymentPlanHelper(paymentPlan,IsRunningOnTablet);
			}
		}
		/// <summary>
		/// Both branches write the bytes to a cached PDF file named after the plan number. The
		/// finally block hides the loading page even if the download or decoding throws.
		/// </summary>
		private async Task SetLocalPathForPaymentPlanPDF(long paymentPlanNum) {
			await ShowLoadingPage("Loading...");
			try {
			string path="";
			byte[] imageBytes=CacheManagerAbs<eClipCacheManager>.Inst.PayPlanImageCache.GetImageBytes(paymentPlanNum);
			if(imageBytes==null || imageBytes.Length==0) {//not saved locally yet
				//Download it.
				string base64pdf=(await Injection.Resolve<IPaymentPlans>().GetPaymentPlanMobileDataBytes(paymentPlanNum)).RawBase64Data;
				imageBytes=Convert.FromBase64String(base64pdf);
				//Save it to cache so that if they return to this page later, it won't have to download the pdf again.
				CacheManagerAbs<eClipCacheManager>.Inst.PayPlanImageCache.StoreImage(paymentPlanNum,imageBytes,"PaymentPlanPDF");
				//save it to the cached path
				path=await StorageManager.TrySavePdfAsync(paymentPlanNum.ToString(),imageBytes,DirectoryType.Cached);
			}
			else {
				//save it to the cached path
				path=await StorageManager.TrySavePdfAsync(paymentPlanNum.ToString(),imageBytes,DirectoryType.Cached);
			}
			// Raising the change on SelectedItem lets bindings pick up the new LocalPath.
			SelectedItem.LocalPath=path;
			RaisePropertyChanged(()=>SelectedItem);
			}
			finally {
				await HideLoadingPage();
			}
		}
		public IAsyncCommand<string> OpenPdfExternal {
			get { return SetCommandReentranceBlockAsync(()=>OpenPdfExternal,async (string path) => {
					Injection.Resolve<IDocumentViewer>().OpenPreviewFile(path);
				});
			}
		}
		#endregion Signature
		public override async Task OnPagePushed() {
			// Skips loading when there is no plan or its number is 0, so
			// SetLocalPathForPaymentPlanPDF can rely on SelectedItem being set.
			if(SelectedItem==null || SelectedItem.PayPlanNum==0) {
				return;
			}
			await SetLocalPathForPaymentPlanPDF(SelectedItem.PayPlanNum);
		}
	}
}
