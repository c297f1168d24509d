/*
 * Edits a patient on a deep copy while keeping the original, and saving sends both to the resolved
 * IPatientInfo service, then copies the edits into the original and goes back.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Net;

namespace PritaVia.Shared.MobileWeb
{
	public class PatientEditVM : ViewModelBase
	{
		PatientX _patOld;
		public PatientX Patient { get => GetBindableProperty(() => Patient); set => SetBindableProperty(() => Patient, value); }

        public PatientEditVM(PatientX pat)
        {
			_patOld = pat;
			Patient = pat.GetDeepCopy();
        }

		public IAsyncCommand SaveCommand { get => SetCommandReentranceBlockAsync(() => SaveCommand, async () =>
		{
			// When nothing changed, the service call is skipped and the page simply closes.
			if (Patient.IsEqual(_patOld))
			{
				await NavigationManager.Inst.PopAsync();
				return;
			}

			await ShowLoadingPage("Saving patient info...");

			SetError("", null);
			try
			{
				await Injection.Resolve<IPatientInfo>().UpdatePatient(Patient, _patOld);
			}
			catch (WebException)
			{
				SetError("A network error occurred. Please check your Internet connection.", null);
				// The finally block still hides the loading page, and the page stays open with the
				// original untouched.
				return;
			}
			catch (Exception e)
			{
				SetError("An unexpected error occurred. Please try again.", null);
				ODException.SubmitUnhandledException(e, false);
				return;
			}
			finally
			{
				await HideLoadingPage();
			}
			// This runs only after a successful update, so the original is changed only by saved
			// data.
			Patient.CopyTo(_patOld);
			await NavigationManager.Inst.PopAsync();
		}); }
    }
}
