/*
 * Edits a patient through a deep copy while keeping the caller's object as the baseline. Saving
 * with no changes just pops the page. Otherwise it shows a loading page and sends the copy, the
 * baseline and the current user number to the patient service. On success it copies the edits back
 * into the baseline before popping.
 */
using System;
using Xamarin.Forms;
using RenneRen;
using PritaVia.Shared.Servs;
using System.Net;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamPage(XamPageName.PatientEdit)]
    public class PatientEditVM: ViewModelBase {

        public PatientX Patient { get { return GetBindableProperty<PatientX>(()=>this.Patient); } set { SetBindableProperty<PatientX>(()=>this.Patient,value);}}

        PatientX _patOld = null;
        public PatientEditVM(PatientX pat) {
            _patOld = pat;
            // Editing a copy leaves the original unchanged if the user exits without saving.
            this.Patient = pat.GetDeepCopy();
        }

        public PritaVia.Base.IAsyncCommand SaveCommand { 
            get => SetCommandReentranceBlockAsync(()=>SaveCommand,async()=>{
                //client check if changes made.
                if(Patient.IsEqual(_patOld)) {
                    await PritaVia.Base.NavigationManager.Inst.PopAsync();
                    return;
                }
                //save to server
                await ShowLoadingPage("Saving patient info...");
                base.SetError("");
                try {
                    await Injection.Resolve<IPatientInfo>().UpdatePatient(this.Patient,_patOld,Injection.ResolveCache<MobileCacheX>().UserCur.UserNum);
                } catch(WebException) {
                    base.SetError("A network error occurred. Please check your Internet connection.");
                    // Returning keeps the page open to show the error; the finally block still
                    // hides the loading page.
                    return;
                } catch(Exception ex) {
                    base.SetError("An unexpected error occurred. Please try again.");
                    ODException.SubmitUnhandledException(ex, false);
                    return;
                } finally {
                    await HideLoadingPage();
                }
                // Reached only after a successful update.
                this.Patient.CopyTo(_patOld);
                await PritaVia.Base.NavigationManager.Inst.PopAsync();
            });
        }
    }

}
