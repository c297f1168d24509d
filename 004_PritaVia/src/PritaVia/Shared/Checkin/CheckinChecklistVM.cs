/*
 * Builds a patient's check-in checklist from the CheckinX, with one ActionItem per sheet plus an
 * optional photo item, and copies the patient's birthdate and names into matching sheet fields.
 * Choosing an item opens a SheetPage, and its SheetVM is kept so that push notifications can
 * refresh or close it. Push notifications add or remove sheets and keep Checkin.Sheets and
 * ListActionItems in step. Submit requires every sheet item to be done and can attach photo bytes.
 * It then sends everything through ICheckinStart and shows the completed check-in page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using PritaVia.Base;
using System.Collections.ObjectModel;
using RenneRen;
using WeldaNex.WebTypes;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using System.Windows.Input;
using System.IO;

namespace PritaVia.Shared.Checkin
{
	public class CheckinChecklistVM : ViewModelBase, IPushHandler
	{
		public readonly CheckinX Checkin;
		public SheetVM SheetVM;

		public ObservableCollection<ActionItem> ListActionItems
		{
			get { return GetBindableProperty<ObservableCollection<ActionItem>>(() => ListActionItems, new ObservableCollection<ActionItem>()); }
			set { SetBindableProperty(() => ListActionItems, value); }
		}

		public ActionItem SelectedItem
		{
			// Always returns null, so raising the change after a set makes the bound list read
			// back no selection, and the same item can be chosen again.
			get { return default(ActionItem); }
			set
			{
				if (value != null)
				{
					TaskEx.FireAndForget(async () =>
					{
						SheetVM = new SheetVM(this, value);
						SetError("");
						await ShowLoadingPage("Loading...");
						await NavigationManager.Inst.PushAsync(new SheetPage(SheetVM), false);
						await HideLoadingPage();
					});
				}
				RaisePropertyChanged(() => SelectedItem);
			}
		}

		/// <summary>
		/// Recomputed on every access from the items whose Tag is a SheetX, flattening all their
		/// fields into one list.
		/// </summary>
		List<SheetFieldAbs> _listAllSheetFields => ListActionItems
			.Where(x => x.IsValid<SheetX>())
			.Select(x => x.GetTag<SheetX>())
			.SelectMany(x => x.ListSheetFields)
			.ToList();

		bool _isSubmitting;

		public CheckinChecklistVM(CheckinX checkin)
		{
			Checkin = checkin;
			// A null check-in leaves Header and the list unset and skips the field prefill.
			if (Checkin == null)
			{
				return;
			}

			Header = "Hello, " + Checkin.Patient.DisplayFirstName + "!\nWelcome to your appointment with " + Checkin.CurAppointment.Provider.FName + " " + Checkin.CurAppointment.Provider.LName + ".";

			ListActionItems = new ObservableCollection<ActionItem>();
			foreach (var sheet in Checkin.Sheets)
			{
				ListActionItems.Add(new ActionItem
				{
					Title = sheet.Description,
					Tag = sheet,
					ActionType = CheckinActionType.Sheet
				});
			}
			if (Checkin.DoTakePicture)
			{
				ListActionItems.Add(new ActionItem
				{
					Title = "Patient Photo",
					ActionType = CheckinActionType.PatientPhoto
				});
			}
			// Runs after the list is filled, since the prefill reads the fields through
			// ListActionItems.
			SetReadOnlySheetFieldValues();
		}

		public ICommand SubmitCommand => new Command(() => TaskEx.FireAndForget(Submit));

		public async Task Submit()
		{
			// Guards against a second tap while the awaits below are pending, and finally clears
			// the flag on every exit.
			if (_isSubmitting)
			{
				return;
			}
			try
			{
				_isSubmitting = true;
				SetError("");
				// Sheets still needing action block submission outright, while a missing photo
				// only asks for confirmation.
				if(ListActionItems.Any(x => x.ActionType == CheckinActionType.Sheet && x.IsActionNeeded))
				{
					SetError("Please complete all forms.");
					return;
				}
				if(ListActionItems.Any(x => x.ActionType == CheckinActionType.PatientPhoto && x.IsActionNeeded))
				{
					if (!await DisplaySubmitCancel("Patient Picture", "You have not taken a Patient Photo. Would you like to submit anyway?"))
					{
						return;
					}
				}
				await ShowLoadingPage("Submitting...");
				byte[] byteArray = null;
				MediaFile mediaFile = null;
				var photoItem = ListActionItems.FirstOrDefault(x => x.ActionType == CheckinActionType.PatientPhoto);
				// Bytes are read only when the photo item is marked done and its Tag holds a
				// MediaFile; otherwise null is sent.
				if (photoItem != null && !photoItem.IsActionNeeded && photoItem.IsValid<MediaFile>())
				{
					mediaFile = photoItem.GetTag<MediaFile>();
					using (var memoryStream = new MemoryStream())
					{
						await mediaFile.GetStreamWithImageRotatedForExternalStorage().CopyToAsync(memoryStream);
						byteArray = memoryStream.ToArray();
					}
				}
				bool isSubmissionSuccess = true;
				try
				{
					await Injection.Resolve<ICheckinStart>().SubmitCheckinInformation(Checkin.Patient.PatNum, ListActionItems.Where(x => x.ActionType == CheckinActionType.Sheet).Select(x => x.GetTag<SheetX>()).ToList(), byteArray);
					// The media file is disposed only after a successful submit.
					mediaFile?.Dispose();
				}
				catch
				{
					isSubmissionSuccess = false;
				}
				if (!isSubmissionSuccess)
				{
					SetError("Unable to submit. Check your Internet connection.");
					await HideLoadingPage();
					return;
				}
				await HideLoadingPage();
				CheckinPage page = new CheckinPage();
				page.GetViewModel<CheckinVM>().CurCheckinStatus = CheckinStatus.Complete;
				NavigationManager.Inst.SetDetailPage(page);
			}
			finally
			{
				_isSubmitting = false;
			}
		}

		/// <summary>
		/// Keys are read as patient number, then sheet number, and pushes for another patient or
		/// with fewer than two keys are ignored.
		/// </summary>
		public async Task HandlePushNotification(PushNotificationAction action, PushQueueItem item)
		{
			if (action.ListPrimaryKeys == null
				|| action.ListPrimaryKeys.Count < 2
				|| action.ListPrimaryKeys[0] != Checkin.Patient.PatNum)
			{
				return;
			}
			if (action.TypeOfPush == PushType.CI_AddSheet)
			{
				//Check to make sure the sheets do not already exist.
				if (ListActionItems
					.Where(x => x.ActionType == CheckinActionType.Sheet)
					.Any(x => x.GetTag<SheetX>().SheetNum == (long)action.ListPrimaryKeys[1]))
				{
					return;
				}
				SheetX sheet = null;
				// Any failure while fetching the sheet is swallowed, which leaves sheet null so
				// that nothing is added.
				await ODException.SwallowAnyException(async () => sheet = await Injection.Resolve<ICheckinStart>().GetSingleSheet(Checkin.Patient.PatNum, (long)action.ListPrimaryKeys[1]));
				if (sheet != null)
				{
					Checkin.Sheets.Add(sheet);
					ListActionItems.Add(new ActionItem
					{
						ActionType = CheckinActionType.Sheet,
						Tag = sheet,
						Title = sheet.Description
					});

					// Reapplied so that the new sheet's birthdate and name fields are filled too.
					SetReadOnlySheetFieldValues();
					SheetVM?.UpdateProperties();
				}
			}
			else if (action.TypeOfPush == PushType.CI_RemoveSheet)
			{
				Checkin.Sheets.RemoveAll(x => x.SheetNum == (long)action.ListPrimaryKeys[1]);
				var ai = ListActionItems
					.Where(x => x.ActionType == CheckinActionType.Sheet)
					.FirstOrDefault(x => x.GetTag<SheetX>().SheetNum == (long)action.ListPrimaryKeys[1]);
				if (ai != null)
				{
					ListActionItems.Remove(ai);
					if (SheetVM != null)
					{
						// If the open sheet page shows the removed item, that page is closed;
						// otherwise it is only refreshed.
						if (object.ReferenceEquals(SheetVM.ItemCur, ai))
						{
							await NavigationManager.Inst.PopAsync();
						}
						else
						{
							SheetVM.UpdateProperties();
						}
					}
				}
			}
		}

		void SetReadOnlySheetFieldValues()
		{
			if (Checkin == null)
			{
				return;
			}
			SetBirthdate(Checkin.Patient.Birthdate);
			SetFName(Checkin.Patient.FName);
			SetLName(Checkin.Patient.LName);
		}

		public void SetBirthdate(DateTime birthDate)
		{
			//Order is not important...
			_listAllSheetFields
				.Where(x => (x as SheetFieldTextBox)?.IsBirthdateField == true)
				.ToList()
				.ForEach(x => x.OutputValue = birthDate.Ticks.ToString());
		}

		public void SetFName(string value)
		{
			//Order is not important...
			_listAllSheetFields
				.Where(x => (x as SheetFieldTextBox)?.IsFirstName == true)
				.ToList()
				.ForEach(x => x.OutputValue = value);
		}

		public void SetLName(string value)
		{
			//Order is not important...
			_listAllSheetFields
				.Where(x => (x as SheetFieldTextBox)?.IsLastName == true)
				.ToList()
				.ForEach(x => x.OutputValue = value);
		}
	}
}
