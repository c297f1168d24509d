/*
 * Backs a treatment plan view whose selected plan can be signed or have its PDF opened. Signing
 * collects a patient signature, then a practice signature when the plan requires one, and submits
 * both through the web call. On success it shows a toast and navigates to the clinician home page
 * when a clinical user is logged in, otherwise to the check-in page. One failure handler shows an
 * alert and removes the plan through RemoveTreatPlan, while the others record an error message
 * that is shown as a toast.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamPage(36,false)]
    [SplitPage(true)]
    public class TreatmentPlanVM:ViewModelBase, ISingleSelectionView<TreatmentPlanX>
    {
        public  IAsyncCommand<TreatmentPlanX> SignTreatmentPlan => SetCommandReentranceBlockAsync<TreatmentPlanX>(() => SignTreatmentPlan,async treatPlan=> {
	        await ViewManager.ShowSignatureBox((signaturePatient) => {
		        // This async local function lets the synchronous patient-signature callback start
		        // the practice signature and the save without awaiting them.
		        async void ActPriv()
		        {
			        string signaturePractice = "";
			        if (treatPlan.HasPracticeSig) {
				        // If the practice signature box returns false, nothing is submitted and
				        // only a warning toast appears.
				        if (!await ViewManager.ShowSignatureBox((sigPractice) => { signaturePractice = sigPractice; }, "Practice Signature...")) {
					        Injection.Resolve<IToast>().ShowToastWarning("Practice signature required.");
					        return;
				        }
			        }
			        // Filled by the failure handlers and shown only when RunWebMethodShowLoading
			        // returns false.
			        string error = "";
			        if (await ConnectionManager.Inst.RunWebMethodShowLoading(this,"Saving signed Treatment Plan",
				        async () => {
							await Injection.Resolve<ICheckinStart>().SubmitTreatmentPlanSignature(treatPlan.TreatPlanNum, signaturePatient!, signaturePractice);
						},
				        async webEx => {
					        error = $"Error while saving signed Treament Plan: {webEx.Message}";
				        },
				        async xamEx => {
					        await DisplayAlert("Attention", xamEx.Message,"OK");
					        await RemoveTreatPlan(treatPlan);
				        },
				        async genEx => {
					        error = $"Error while saving signed Treament Plan: {genEx.Message}";
				        }
				        )) {
				        Injection.Resolve<IToast>().ShowToastSuccess($"Successfully signed Treament Plan: {treatPlan.Heading}");
				        if (Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(true)) {
					        NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(new ClinicianHomeVM(ViewManager.CachedPatientSelectedBubble?.Patient)));
				        }
				        else {
					        NavigationManager.Inst.SetDetailPage(new CheckinPage());
				        }
			        }
			        else {
				        Injection.Resolve<IToast>().ShowToastError(error);
			        }
		        }
		        ActPriv();
	        }, "Patient Signature...");
        });

        public  IAsyncCommand<string> OpenPdfExternal => SetCommandReentranceBlockAsync<string>(() => OpenPdfExternal, async path => {
	        Injection.Resolve<IDocumentViewer>().OpenPreviewFile(path);
        });

        [ODBindableProperty(nameof(SelectedItemTP))]
        public TreatmentPlanX? SelectedItem { get => GetBindableProperty<TreatmentPlanX?>(() => SelectedItem); set => SetBindableProperty(() => SelectedItem,value); }

        /// <summary>
        /// Reads and writes the same SelectedItem backing value, so both properties always hold one
        /// selection.
        /// </summary>
        public TreatmentPlanX? SelectedItemTP { get => GetBindableProperty<TreatmentPlanX?>(() => SelectedItem); set => SetBindableProperty(() => SelectedItem,value); }

        public async Task RemoveTreatPlan(TreatmentPlanX treatPlan)
        {
	        // IsOpen supplies the list view model through an out parameter, and off tablets the
	        // current page is popped before the plan is removed.
	        ViewManager.TreatmentPlanVC.IsOpen(out var popped, out var listVM);
	        if (!IsRunningOnTablet) {
		        await NavigationManager.Inst.PopAsync();
	        }
	        await listVM.RemoveTreatmentPlanHelper(treatPlan, IsRunningOnTablet);
        }
	}
}
