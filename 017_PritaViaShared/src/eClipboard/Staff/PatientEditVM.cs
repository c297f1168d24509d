/*
 * Lets staff edit a patient and save the changes. The constructor keeps the instance it was given
 * and binds a copy of it, so edits go to the copy. Saving with no changes just leaves the page.
 * Otherwise it shows a loading page, sends the edited patient, the original and the current user's
 * number to UpdatePatient, and reports any error. Only after a successful update are the edits
 * copied back into the original and the page closed.
 */
using System.Net;
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamPage(XamPageAttribute.Page.EDIT_PATIENT_INFO)]
    public class PatientEditVM : ViewModelBase
    {
        /// <summary>
        /// The caller's instance is left unedited until a save succeeds, so it stays the baseline
        /// for detecting changes and the old values given to UpdatePatient.
        /// </summary>
        private PatientX _patOld;

        public PatientX Patient
        {
            get { return GetBindableProperty(() => Patient); }
            set { SetBindableProperty(() => Patient, value); }
        }

        public PatientEditVM(PatientX pat)
        {
            _patOld = pat;
            Patient = GenericExtensions.GetDeepCopy(pat);
        }

        public IAsyncCommand SaveCommand
        {
            get
            {
                return SetCommandReentranceBlockAsync(() => SaveCommand, async () =>
                {
                    if (Patient.IsEqual(_patOld))
                    {
                        await NavigationManager.Inst.PopAsync();
                        return;
                    }

                    // If changes have been made, update them in the DB and
                    // then exit the page.
                    await ShowLoadingPage("Saving patient info...");
                    SetError();

                    try
                    {
                        await Injection.Resolve<IPatientInfo>().UpdatePatient(
                            Patient, _patOld, Injection.ResolveCache<MobileCacheX>().UserCur.UserNum
                        );
                    }
                    catch (WebException)
                    {
                        // Returning here skips the copy-back and the page pop, so the user stays
                        // on the page with the edits kept and can retry.
                        SetError("A network error occurred. Please check your Internet connection.");
                        return;
                    }
                    catch (System.Exception ex)
                    {
                        SetError("An unexpected error occurred. Please try again.");
                        ODException.SubmitUnhandledException(ex, false);
                        return;
                    }
                    finally
                    {
                        // This runs even after the return in either catch block, so the loading
                        // page is hidden on success and on failure alike.
                        await HideLoadingPage();
                    }

                    // Copy changes into the provided (unchanged) Patient
                    // instance, in the case that the pat instance member is
                    // referenced in other viewmodels.
                    Patient.CopyTo(_patOld);

                    await NavigationManager.Inst.PopAsync();
                });
            }
        }
    }
}
