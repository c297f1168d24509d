using System;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamPage((int)ePage.PaymentPlan, false)]
	[SplitPage(true)]
	public class PaymentPlanVM : ViewModelBase, ISingleSelectionView<PaymentPlanX>
    {
		[ODBindableProperty(new []{ nameof(SelectedItemPP) })]
		public PaymentPlanX SelectedItem {
			get => GetBindableProperty( () => SelectedItem, null );
			set => SetBindableProperty( () => SelectedItem, value );
		}

		/// <summary>
		/// Reads and writes the same backing property as SelectedItem, so both names always hold
		/// one value; SelectedItem's attribute lists this name for binding.
		/// </summary>
		public PaymentPlanX SelectedItemPP {
			get => GetBindableProperty( () => SelectedItem, null );
			set => SetBindableProperty( () => SelectedItem, value );
		}

        public PaymentPlanVM()
        {
        }

		public IAsyncCommand<PaymentPlanX> SignPaymentPlan {
			get => SetCommandReentranceBlockAsync<PaymentPlanX>( () => SignPaymentPlan, async (paymentPlan) => {
				await ViewManager.ShowSignatureBox( async (signaturePatient) => {
					string error = "";
					bool resultUpload = await ConnectionManager.Inst.RunWebMethodShowLoading( this, "Saving signed Payment Plan", async () => {
						await Injection.Resolve<ICheckinStart>().SignPaymentPlan( paymentPlan.PayPlanNum, signaturePatient );
					}, async (webEx) => {
						error = "Error while saving signed Payment Plan: " + webEx.Message;
					}, async (xamEx) => {
						await DisplayAlert( "Attention", xamEx.Message, "OK" );
						await RemovePaymentPlan( paymentPlan );
					}, async (genEx) => {
						error = "Error while saving signed Payment Plan: " + genEx.Message;
					} );

					if( !resultUpload ) {
						Injection.Resolve<IToast>().ShowToastError( error, ToastLength.Long );
					}
					else {//Success
						Injection.Resolve<IToast>().ShowToastSuccess( "Successfully signed Payment Plan.", ToastLength.Long );

						// If clinician is logged in, return to ClinicianHomePage; otherwise CheckinPage
						if( Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn( true ) ) {
							// The bubble may be null, in which case the clinician home page gets a
							// null patient.
							var bubble = ViewManager.CachedPatientSelectedBubble;
							NavigationManager.Inst.SetDetailPage( new ClinicianHomePage( new ClinicianHomeVM( bubble?.Patient ) ) );
						} else {
							NavigationManager.Inst.SetDetailPage( new CheckinPage() );
						}
					}
				}, "Patient Signature..." );
			} );
		}

		/// <summary>
		/// Gets the byte[] PDF image for the given paymentPlanNum from the DB or cache,
		/// stores the byte[] in cache and assigns the local file path to the selected payment plan.
		/// </summary>
		async Task SetLocalPathForPaymentPlanPDF( long paymentPlanNum ) {
			await ShowLoadingPage("Loading...");
			try {

			string localFilePath = "";
			byte[] imageBytes = eClipCacheManager.Inst.PayPlanImageCache.GetImageBytes( paymentPlanNum );
			if( imageBytes == null || imageBytes.Length == 0 ) {
				// no cached image found, need to retrieve from DB
				var imageData = await Injection.Resolve<IPaymentPlans>().GetPaymentPlanMobileDataBytes( paymentPlanNum );
				// An empty or missing cache entry counts as a miss, so a zero-length PDF is
				// fetched again each time the page opens.
				imageBytes = Convert.FromBase64String( imageData.RawBase64Data );

				// store in cache
				eClipCacheManager.Inst.PayPlanImageCache.StoreImage( paymentPlanNum, imageBytes, "PaymentPlanPDF" );
				// The cache file is named by the plan number, so opening the same plan again
				// writes to the same path.
				localFilePath = await StorageManager.TrySavePdfAsync( paymentPlanNum.ToString(), imageBytes, DirectoryType.Cache);
			} else {
				// found cached image, store localy
				localFilePath = await StorageManager.TrySavePdfAsync( paymentPlanNum.ToString(), imageBytes, DirectoryType.Cache);
			}

			// -- Assign local file path
			SelectedItem.LocalPath = localFilePath;
			// LocalPath is set on the existing object, so the change notice is raised by hand for
			// views bound to SelectedItem to reload.
			RaisePropertyChanged( () => SelectedItem );
			} finally {
				await HideLoadingPage();
			}
		}

		public IAsyncCommand<string> OpenPdfExternal {
			get => SetCommandReentranceBlockAsync<string>( () => OpenPdfExternal, async (path) => {
				// Send path to platform specific service to open PDF
				Injection.Resolve<IDocumentViewer>().OpenPreviewFile( path );
			} );
		}

		/// <summary>
		/// Removes payment plan by removing PaymentPlan listeners and navigating back.
		/// </summary>
		/// <param name="paymentPlan"></param>
		public async Task RemovePaymentPlan( PaymentPlanX paymentPlan ) {
			ViewManager.PaymentPlanVC.IsOpen( out Page page, out PaymentPlanListVM paymentPlanListVM );
			// On a phone the plan page sits on the navigation stack and is popped first; on a
			// tablet the list helper is told the layout instead.
			if( !IsRunningOnTablet ) {
				await NavigationManager.Inst.PopAsync();
			}
			await paymentPlanListVM.RemovePaymentPlanHelper( paymentPlan, IsRunningOnTablet );
		}

		public override async Task OnPagePushed() {
			// A missing selection or plan number zero skips loading, so no PDF path is assigned.
			if( SelectedItem == null || SelectedItem.PayPlanNum == 0 ) {
				return;
			}
			await SetLocalPathForPaymentPlanPDF( SelectedItem.PayPlanNum );
			return;
		}
	}
}
