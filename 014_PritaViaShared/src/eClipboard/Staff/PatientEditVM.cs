/*
 * Lets the user edit a deep copy of a patient, so the caller's object changes only after a
 * successful save. Saving skips the service when nothing changed. Otherwise it sends the new and
 * old values, shows an error and stays on the page on failure, or copies the edits back and leaves
 * the page on success.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Net;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamPage(XamPages.PatientEdit)]
    public class PatientEditVM : ViewModelBase
    {
        public PatientX Patient { get => GetBindableProperty(() => Patient, default(PatientX)); set => SetBindableProperty(() => Patient, value); }

        PatientX _patOld;

        public PatientEditVM(PatientX pat)
        {
            _patOld = pat;
            Patient = pat.GetDeepCopy();
        }

        public IAsyncCommand SaveCommand => SetCommandReentranceBlockAsync(() => SaveCommand, async () =>
        {
            // If nothing changed, leave the page without a loading page or a service call.
            if (Patient.IsEqual(_patOld))
            {
                await NavigationManager.Inst.PopAsync();
                return;
            }

            await ShowLoadingPage("Saving patient info...");
            SetError("");

            // The returns in the catch blocks still run the finally block, so the loading page is
            // hidden on every path.
            try
            {
                await Injection.Resolve<IPatientInfo>().UpdatePatient(Patient, _patOld);
            }
            catch (WebException)
            {
                SetError("A network error occurred. Please check your Internet connection.");
                return;
            }
            catch (Exception e)
            {
                SetError("An unexpected error occurred. Please try again.");
                ODException.SubmitUnhandledException(e, false);
                return;
            }
            finally
            {
                await HideLoadingPage();
            }

            // This is reached only after the update succeeds, and it writes the edits into the
            // caller's instance.
            Patient.CopyTo(_patOld);

            await NavigationManager.Inst.PopAsync();
        });
    }
}
