/*
 * Edits a deep copy of a patient; saving skips the server when nothing changed, otherwise sends
 * edited and original patient with the current user's number, copying edits back only after
 * success.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using static PritaVia.Base.ODException;
using PritaVia.Base.API;
using RenneRen.eClipboard;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamPage()]
	public class PatientEditVM : ViewModelBase
	{
		public PatientX Patient
		{
			get => GetBindableProperty<PatientX>(() => Patient);
			set => SetBindableProperty(() => Patient, value);
		}

		PatientX _patOld;
		public PatientEditVM(PatientX pat) : base()
		{
			_patOld=pat;
			// Edits go to a copy so the caller's patient stays unchanged if the page is left
			// unsaved.
			Patient=pat.GetDeepCopy();
		}

		public IAsyncCommand SaveCommand => SetCommandReentranceBlockAsync(()=>SaveCommand,async ()=>
		{
			if(Patient.IsEqual(_patOld))
			{
				await NavigationManager.Inst.PopAsync();
				return;
			}
			await ShowLoadingPage("Saving patient info...");
      SetError("");
			try
			{
				await Injection.Resolve<IPatientInfo>().UpdatePatient(Patient,_patOld,Injection.ResolveCache<MobileCacheX>().UserCur.UserNum);
			}
			catch(System.Net.WebException)
			{
				SetError("A network error occurred. Please check your Internet connection.");
				// Returning here skips the copy-back and pop, so the page stays open showing the
				// error.
				return;
			}
			catch(Exception ex)
			{
        SetError("An unexpected error occurred. Please try again.");
        SubmitUnhandledException(ex,false);
        return;
			}
			finally
			{
				await HideLoadingPage();
			}
			// Updates the caller's own object with the saved values.
			Patient.CopyTo(_patOld);
			await NavigationManager.Inst.PopAsync();
		});
	}
}
