/*
 * Loads a patient's medical module data from the injected IMedicalInfo service, sets a read-only
 * flag from the chart-module permission, and exposes filtered lists of diseases, medications and
 * allergies for binding. FillLists rebuilds those lists from the module data after construction,
 * whenever ShowInactive is set, and after a successful save command. Pending changes are detected
 * by comparing PatientNote with PatientNoteOld and by the IsMedicalInfoChanged flag. The save
 * command replaces the module data with the service's result, while the pop handler offers a save
 * prompt and discards the result. Both saves go through ConnectionManager.RunWebMethod, which
 * receives alert handlers per exception type and yields the boolean that gates the success toast.
 */
namespace PritaVia.Shared.eClipboard.Staff
{
	using PritaVia.Base;
	using RenneRen;
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Threading.Tasks;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	public partial class MedicalInfoPage : PageBase
	{
	}

	[XamPage(11)]
	public class MedicalInfoVM : ViewModelBase
	{        
		#region Fields

		public MedicalInfoModuleDataX MedicalInfoModuleData
		{
			get => GetBindableProperty<MedicalInfoModuleDataX>(() => MedicalInfoModuleData);
			set => SetBindableProperty(() => MedicalInfoModuleData, value);
		}
		public bool ShowInactive
		{
			get => GetBindableProperty(() => ShowInactive, false);
			set
			{
				SetBindableProperty(() => ShowInactive, value);
				// The value is stored first because the filter predicates in FillLists read
				// ShowInactive back through this getter.
				FillLists();
			}
		}
		/// <summary>
		/// Holds only the filtered subset; the full list stays in MedicalInfoModuleData.
		/// </summary>
		public List<DiseaseX> ListDiseases
		{
			get => GetBindableProperty<List<DiseaseX>>(() => ListDiseases);
			set => SetBindableProperty(() => ListDiseases, value);
		}
		public List<MedicationPatX> ListMedications
		{
			get => GetBindableProperty<List<MedicationPatX>>(() => ListMedications);
			set => SetBindableProperty(() => ListMedications, value);
		}
		public List<AllergyX> ListAllergies
		{
			get => GetBindableProperty<List<AllergyX>>(() => ListAllergies);
			set => SetBindableProperty(() => ListAllergies, value);
		}

		public bool MedicalInfoIsReadOnly
		{
			get => GetBindableProperty(() => MedicalInfoIsReadOnly, false);
			set => SetBindableProperty(() => MedicalInfoIsReadOnly, value);
		}

		#endregion

		#region Constructor

		public MedicalInfoVM() : base()
		{
			// Must be assigned before FillLists runs, since FillLists reads the module data's
			// lists.
			MedicalInfoModuleData = Injection.Resolve<IMedicalInfo>().GetModuleDataInst();
			PermissionX permissionMain;
			MedicalInfoModuleData.DictMedicalChartPermissions.TryGetValue(PermissionsX.ChartModule, out permissionMain);
			// Editing is blocked whenever the chart-module permission is not authorized.
			MedicalInfoIsReadOnly = !permissionMain.IsAuthorized;
			FillLists();
		}

		#endregion

		#region Overrides

		public async override Task OnAppearing()
		{
			// The warning is shown on every appearance while read-only, not just the first.
			if (MedicalInfoIsReadOnly)
			{
				Injection.Resolve<IToast>().ShowToastWarning("Not authorized for Chart Module. Medical info is read-only.", ToastLength.Long);
			}
		}

		#endregion

		#region Commands

		public IAsyncCommand SaveMedicalInfoModuleData_Command => SetCommandReentranceBlockAsync(() => SaveMedicalInfoModuleData_Command, async () =>
		{
			// The note fields are compared directly, while charting edits are tracked by
			// IsMedicalInfoChanged, so either kind of change permits a save.
			if (!PatientNoteChanged() && !MedicalInfoModuleData.IsMedicalInfoChanged) {
				Injection.Resolve<IToast>().ShowToastWarning("No changes were made.", ToastLength.Short);
				return;
			}
			await ShowLoadingPage("Loading...");
			bool isSaved = await ConnectionManager.Inst.RunWebMethod(
				async () =>
				{
					// The returned object replaces the bound data, which is why the lists are
					// rebuilt from it further down.
					MedicalInfoModuleData = await Injection.Resolve<IMedicalInfo>().SaveMedicalInfoModuleData(MedicalInfoModuleData);
				},
				async (WebException webEx) => { await DisplayAlert("Error", "A connection error occurred while saving the patient's medical info. Make sure your device is connected to the Internet.", "OK"); },
				async (XamException xamEx) => { await DisplayAlert("Error", xamEx.Message, "OK"); },
				async (Exception ex) => { await DisplayAlert("Error", "An unknown error occurred while saving the patient's medical info.", "OK"); }, true
			);
			// A null result is handled as a sync error: the page closes, and OnPagePopped returns
			// at once on null data, so no save prompt follows. If the call throws instead, the old
			// data stays assigned and the isSaved check below applies.
			if (MedicalInfoModuleData == null) //Sync error
			{
				await HideLoadingPage();
				await NavigationManager.Inst.PopAsync();
				return;
			}
			if (!isSaved)
			{
				await HideLoadingPage();
				return;
			}
			FillLists();
			// The flag is cleared only after a successful save, so a failed save leaves the
			// changes pending for the prompt on leaving.
			MedicalInfoModuleData.IsMedicalInfoChanged = false;
			await HideLoadingPage();
			Injection.Resolve<IToast>().ShowToastSuccess("Changes saved.", ToastLength.Long);
		});

		public async override Task OnPagePopped()
		{
			if(MedicalInfoModuleData == null) { return; }
			if (!PatientNoteChanged() && !MedicalInfoModuleData.IsMedicalInfoChanged) { return; }
			if (await DisplayYesNo("Changes were made.", "Changes to the patient's medical charting have been detected. Save changes?"))
			{
				await ShowLoadingPage("Loading...");
				bool isSaved = await ConnectionManager.Inst.RunWebMethod(
					async () =>
					{
						// The result is not assigned back because the page is closing and its
						// lists are not shown again.
						await Injection.Resolve<IMedicalInfo>().SaveMedicalInfoModuleData(MedicalInfoModuleData);
					},
					async (WebException webEx) => { await DisplayAlert("Error", "A connection error occurred while saving the patient's medical info. Make sure your device is connected to the Internet.", "OK"); },
					async (XamException xamEx) => { await DisplayAlert("Error", xamEx.Message, "OK"); },
					async (Exception ex) => { await DisplayAlert("Error", "An unknown error occurred while saving the patient's medical info.", "OK"); }, true
				);
				await HideLoadingPage();
				if (isSaved)
				{
					Injection.Resolve<IToast>().ShowToastSuccess("Changes saved.", ToastLength.Long);
				}
			}
		}

		#endregion

		private void FillLists()
		{
			// With ShowInactive false, a disease is kept only if Active or Chronic, and any other
			// status is dropped. With ShowInactive true, every entry passes all three filters.
			ListDiseases = MedicalInfoModuleData.ListDiseaseXs.FindAll(x => (x.ProbStatus == ProblemStatusX.Active || x.ProbStatus == ProblemStatusX.Chronic) || ShowInactive);
			ListMedications = MedicalInfoModuleData.ListMedicationPatXs.FindAll(x => x.IsActive || ShowInactive);
			ListAllergies = MedicalInfoModuleData.ListAllergyXs.FindAll(x => x.IsActive || ShowInactive);
		}

		/// <summary>
		/// Checks fourteen note fields against the snapshot in PatientNoteOld and returns true at
		/// the first difference. Adding a field to the note requires adding its comparison here, or
		/// edits to it will not trigger a save.
		/// </summary>
		public bool PatientNoteChanged()
		{
			if(MedicalInfoModuleData.PatientNote.FamFinancial != MedicalInfoModuleData.PatientNoteOld.FamFinancial) { return true; }
			if(MedicalInfoModuleData.PatientNote.ApptPhone != MedicalInfoModuleData.PatientNoteOld.ApptPhone) { return true; }
			if(MedicalInfoModuleData.PatientNote.Medical != MedicalInfoModuleData.PatientNoteOld.Medical) { return true; }
			if(MedicalInfoModuleData.PatientNote.Service != MedicalInfoModuleData.PatientNoteOld.Service) { return true; }
			if(MedicalInfoModuleData.PatientNote.MedicalComp != MedicalInfoModuleData.PatientNoteOld.MedicalComp) { return true; }
			if(MedicalInfoModuleData.PatientNote.Treatment != MedicalInfoModuleData.PatientNoteOld.Treatment) { return true; }
			if(MedicalInfoModuleData.PatientNote.ICEName != MedicalInfoModuleData.PatientNoteOld.ICEName) { return true; }
			if(MedicalInfoModuleData.PatientNote.ICEPhone != MedicalInfoModuleData.PatientNoteOld.ICEPhone) { return true; }
			if(MedicalInfoModuleData.PatientNote.OrthoMonthsTreatOverride != MedicalInfoModuleData.PatientNoteOld.OrthoMonthsTreatOverride) { return true; }
			if(MedicalInfoModuleData.PatientNote.Consent != MedicalInfoModuleData.PatientNoteOld.Consent) { return true; }
			if(MedicalInfoModuleData.PatientNote.UserNumOrthoLocked != MedicalInfoModuleData.PatientNoteOld.UserNumOrthoLocked) { return true; }
			if(MedicalInfoModuleData.PatientNote.Pronoun != MedicalInfoModuleData.PatientNoteOld.Pronoun) { return true; }
			if(MedicalInfoModuleData.PatientNote.Premed != MedicalInfoModuleData.PatientNoteOld.Premed) { return true; }
			if(MedicalInfoModuleData.PatientNote.MedUrgNote != MedicalInfoModuleData.PatientNoteOld.MedUrgNote) { return true; }
			return false;
		}
	}
}
