/*
 * Collects signatures for a treatment plan and submits them. The sign command takes the patient
 * signature, adds a practice signature when the plan requires one, then posts both in one web
 * call. Success shows a toast and returns to the check-in page. A separate command previews a file
 * by path.
 */
using Newtonsoft.Json;
using WeldaNex;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
namespace PritaVia.Shared.eClipboard.Patient
{
	[XamPage(36, false)]
	[SplitPage(true)]
	public class TreatmentPlanVM : ViewModelBase, ISingleSelectionView<TreatmentPlanX>
	{
		public IAsyncCommand<TreatmentPlanX> SignTreatmentPlan => SetCommandReentranceBlockAsync(() => SignTreatmentPlan, async (treatPlan) => {
			await ViewManager.ShowSignatureBox(async (signaturePatient) => {
				// Stays empty when the plan needs no practice signature.
				string signaturePractice = "";
				// If a practice signature is required but the box returns false, nothing is
				// submitted and a warning is shown.
				if(treatPlan.HasPracticeSig && !await ViewManager.ShowSignatureBox((sigPractice) => {
						signaturePractice = sigPractice;
					}, "Practice Signature..."))
				{
					Injection.Resolve<IToast>().ShowToastWarning("Practice signature required.");
					return;
				}
				// Set by the web and general failure handlers, then shown as the error toast when
				// the call reports failure.
				string error = "";
				if(!await ConnectionManager.Inst.RunWebMethodShowLoading(this, 
					"Saving signed Treatment Plan",
					async () => {
						await Injection.Resolve<ICheckinStart>().SubmitTreatmentPlanSignature(treatPlan.TreatPlanNum,signaturePatient,signaturePractice);
					},
					async (webEx) => {
						error = "Error while saving signed Treament Plan: " + webEx.Message;
					},
					async (xamEx)=> {
						// This handler does not set the error; it alerts and drops the plan from
						// the list view.
						await DisplayAlert("Attention", xamEx.Message, "OK");
						await RemoveTreatPlan(treatPlan);
					},
					async (genEx)=> {
						error = "Error while saving signed Treament Plan: " + genEx.Message;
					},true)) 
				{
					Injection.Resolve<IToast>().ShowToastError(error);
					return;
				}
				Injection.Resolve<IToast>().ShowToastSuccess("Successfully signed Treament Plan: "+treatPlan.Heading);
				NavigationManager.Inst.SetDetailPage(new CheckinPage());
			}, "Patient Signature...");
		});
		public IAsyncCommand<string> OpenPdfExternal => SetCommandReentranceBlockAsync(() => OpenPdfExternal, async (path) => {
			Injection.Resolve<IDocumentViewer>().OpenPreviewFile(path);
		});
		#region BindableProperties
		[ODBindableProperty(new[] { nameof(SelectedItemTP) })]
		public TreatmentPlanX SelectedItem { get => GetBindableProperty(() => SelectedItem, null); set => SetBindableProperty(()=> SelectedItem, value); }
		#endregion BindableProperties
		/// <summary>
		/// Reads and writes the same stored value as SelectedItem, so both names expose one
		/// selection.
		/// </summary>
		public TreatmentPlanX SelectedItemTP { get => GetBindableProperty(() => SelectedItem, null); set => SetBindableProperty(() => SelectedItem, value); }
		public TreatmentPlanVM() : base()
		{
			
		}
		public async Task RemoveTreatPlan(TreatmentPlanX treatPlan)
		{
			Page showPage;
			ViewManager.TreatmentPlanVC.IsOpen(out showPage, out TreatmentPlanListVM listVM);
			// On phones the plan page is popped before the list removes the plan; on tablets no
			// page is popped.
			if (!IsRunningOnTablet) 
			{
				await NavigationManager.Inst.PopAsync();
			}
			await listVM.RemoveTreatmentPlanHelper(treatPlan, IsRunningOnTablet);
		}
	}
}
