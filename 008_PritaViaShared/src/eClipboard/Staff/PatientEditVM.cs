using RenneRen;
using PritaVia.Base;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	public class PatientEditVM : ViewModelBase {
		private PatientX _patOld;
		public PatientX Patient {
			get{ return GetBindableProperty(()=>Patient,default(PatientX)); }
			set{ SetBindableProperty(()=>Patient,value); }
		}
		public PatientEditVM(PatientX pat) {
			_patOld=pat;
			// Edits go to a deep copy so the original stays as the "before" state for the
			// no-change check and for UpdatePatient's old/new comparison.
			Patient=_patOld.GetDeepCopy();
		}
		public IAsyncCommand SaveCommand=>SetCommandReentranceBlockAsync( ()=>SaveCommand, async() => {
			if(Patient.IsEqual(_patOld)) {
				//do absolutely no work if no changes were made
				await NavigationManager.Inst.PopAsync();
				return;
			}
			await ShowLoadingPage("Saving patient info...");
			// Clears any error left by an earlier failed attempt before retrying.
			SetError("",null);
			try {
				// On failure the screen stays open with the edits intact, so staff can retry.
				await Injection.Resolve<IPatientInfo>().UpdatePatient(Patient,_patOld,Injection.ResolveCache<MobileCacheX>().UserCur.UserNum);
			}
			catch(System.Net.WebException) {//network issue
				SetError("A network error occurred. Please check your Internet connection.");
				return;
			}
			catch(Exception e) {//unknown exception. We want to submit these
				SetError("An unexpected error occurred. Please try again.");
				ODException.SubmitUnhandledException(e,false);
				return;
			}
			finally {
				// Runs on every path, including the early returns in the catch blocks, so the
				// loading page never stays up after a failure.
				await HideLoadingPage();
			}
			//We've already saved the patient to the server at this point. 
			//We just want to try to update that patient on this form so they don't re-submit an edit.
			Patient.CopyTo(_patOld);
			await NavigationManager.Inst.PopAsync();
		});
	}
}
