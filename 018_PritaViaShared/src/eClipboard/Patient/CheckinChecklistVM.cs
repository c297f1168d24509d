/*
 * Builds and drives a patient check-in checklist from one check-in record. The constructor turns
 * the record's sheets, treatment plans, requested images, photo flag and payment flag into action
 * items. Selecting an item opens a sheet page or the payment page. Submitting checks that required
 * items are done, reads the captured photos into bytes and sends everything to the check-in
 * service. Kiosk refresh, push notifications and the plan methods add or remove items while the
 * page is open, and keep any open SheetVM in step by popping it or calling UpdateProperties.
 */
using PritaVia.Base;
using RenneRen;
using WeldaNex.WebTypes;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using static PritaVia.Base.EventHandlers;
using static PritaVia.Base.GenericExtensions;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamPage(8, false)]
	public class CheckinChecklistVM : ViewModelBase, IPushHandler
	{
		/// <summary>
		/// The checklist bound to the page. RefreshSheetActionItems replaces the whole collection,
		/// so anything holding the old instance won't see later changes.
		/// </summary>
		public ObservableCollection<ActionItem> ListActionItems
		{
			get { return GetBindableProperty(() => ListActionItems, new ObservableCollection<ActionItem>()); }
			set { SetBindableProperty(() => ListActionItems, value); }
		}

		/// <summary>
		/// The getter returns null, so a bound list reads back no selection. The setter only raises
		/// the change notification.
		/// </summary>
		public ActionItem SelectedItem { get => null; set => RaisePropertyChanged(() => SelectedItem); }


		/// <summary>
		/// May be null. The constructor then returns early and leaves the header and list unset.
		/// </summary>
		public readonly CheckinX Checkin = null;

		/// <summary>
		/// Replaced on every item selection, including payment. The removal methods compare its
		/// ItemCur with the removed item to decide between popping the page and refreshing it.
		/// </summary>
		public SheetVM SheetVM = null;

		/// <summary>
		/// Recomputed on each access from every item whose tag is a valid SheetX, so the field
		/// setters below always see the current sheets.
		/// </summary>
		private List<SheetFieldAbs> _listAllSheetFields => ListActionItems
			.Where(x => x.IsValid<SheetX>())
			.Select(x => x.GetTag<SheetX>())
			.SelectMany(x => x.ListSheetFields)
			.ToList();

		public CheckinChecklistVM(CheckinX checkin)
		{
			Checkin = checkin;
			if (Checkin == null) return;
			Header =
				  "Hello, " + Checkin.Patient.DisplayFirstName + "!"
				+ "\nWelcome to your appointment with " + ProviderHeaderHelper() + ".";

			// Order matters: the list must hold the sheets before SetReadOnlySheetFieldValues can
			// find their fields.
			RefreshSheetActionItems();
			SetReadOnlySheetFieldValues();
		}

		private void RefreshSheetActionItems()
		{
			// Items are rebuilt in a fixed order: sheets, treatment plans, requested image
			// captures, patient photo, then payment. Completion state is lost here, and
			// RetrieveKioskSheets restores it afterward.
			ListActionItems = new ObservableCollection<ActionItem>();
			foreach (SheetX sheet in Checkin.Sheets)
				ListActionItems.Add(new ActionItem { Title = sheet.Description, Tag = sheet, ActionType = CheckinActionType.Sheet });
			// Each plan goes through PassTpToViewModel, which also drops an existing item with the
			// same TreatPlanNum from the open checklist.
			foreach (TreatmentPlanX treatPlan in Checkin.ListTreatmentPlans)
				PassTpToViewModel(treatPlan);

			if (!Checkin.ListImageCaptures.IsNullOrEmpty())
				foreach (ImageCaptureX image in Checkin.ListImageCaptures)
					ListActionItems.Add(new ActionItem { Title = image.Header, Description = image.Instructions, ActionType = CheckinActionType.ImageCapture, IsPatientPhoto = false });
			if (Checkin.DoTakePicture)
				ListActionItems.Add(new ActionItem { Title = "Patient Photo", Description = "Please take a self portrait", ActionType = CheckinActionType.ImageCapture, IsPatientPhoto = true });
			
			if (Checkin.MakePayment)
				ListActionItems.Add(new ActionItem { Title = "Make Payment and View Statements", Description = "Make payment and view past statements", ActionType = CheckinActionType.Payment, IsPatientPhoto = false, Tag = Checkin.Patient });
		}

		/// <summary>
		/// Each name is PreferredName, falling back to "FName LName". For example, a provider with
		/// no preferred name, FName A and LName B, plus a hygienist whose preferred name is H,
		/// gives "H and A B".
		/// </summary>
		private string ProviderHeaderHelper()
		{
			string provider = Checkin.CurAppointment.Provider.PreferredName;
			if (provider.IsNullOrEmpty())
				provider = Checkin.CurAppointment.Provider.FName + " " + Checkin.CurAppointment.Provider.LName;

			if (Checkin.CurAppointment.Hygienist == null)
				return provider;

			string hygienist = Checkin.CurAppointment.Hygienist.PreferredName;
			if (hygienist.IsNullOrEmpty())
				hygienist = Checkin.CurAppointment.Hygienist.FName + " " + Checkin.CurAppointment.Hygienist.LName;

			return hygienist + " and " + provider;
		}

		public IAsyncCommand SubmitCommand => SetCommandReentranceBlockAsync(() => SubmitCommand, async () =>
		{
			// Clears any earlier error so the message shown reflects only this attempt.
			SetError("");

			// Pending sheets, treatment plans and payment plans block submission and are logged.
			// Image captures and the payment item are not required here.
			if (ListActionItems.Any(x => x.ActionType.In(CheckinActionType.Sheet, CheckinActionType.TreatmentPlan, CheckinActionType.PaymentPlan) && x.IsActionNeeded))
			{
				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.eClipboardEntriesNecessary, EServiceLogEnumX.eServiceType.eClipboard, EServiceLogEnumX.FKeyType.PatNum, PersistentProperties.GetClinicNumCur(), Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");

				SetError("Please complete all forms.");
				return;
			}

			// Missing photos only warn. Cancelling either prompt ends the command before anything
			// is sent.
			if (ListActionItems.Any(x => x.ActionType == CheckinActionType.ImageCapture && x.IsPatientPhoto && x.IsActionNeeded))
			{
				if (!await DisplaySubmitCancel(
					"Patient Picture", 
					"You have not taken a Patient Photo. Would you like to submit anyway?"
				)) return;
			}
			if (ListActionItems.Any(x => x.ActionType == CheckinActionType.ImageCapture && !x.IsPatientPhoto && x.IsActionNeeded))
			{
				if (!await DisplaySubmitCancel(
					"Image Capture", 
					"You have not taken a Requested Photo. Would you like to submit anyway?"
				)) return;
			}
			

			// Logged only when the patient chose to submit without the patient photo.
			if (ListActionItems.Any(x => x.ActionType == CheckinActionType.ImageCapture && x.IsPatientPhoto && x.IsActionNeeded))
				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.eClipboardCheckInPickPatPictureCancel, EServiceLogEnumX.eServiceType.eClipboard, EServiceLogEnumX.FKeyType.PatNum, PersistentProperties.GetClinicNumCur(), Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");

			await ShowLoadingPage("Submitting...");
			byte[] patientImage = null;
			MediaFile patientPhoto = null;

			// Only the first patient-photo item counts. Its tag becomes a valid MediaFile once the
			// photo has been taken.
			ActionItem photoItem = ListActionItems.FirstOrDefault(x => x.ActionType == CheckinActionType.ImageCapture && x.IsPatientPhoto);
			if (photoItem != null && !photoItem.IsActionNeeded && photoItem.IsValid<MediaFile>())
			{
				patientPhoto = photoItem.GetTag<MediaFile>();
				
				using (MemoryStream ms = new MemoryStream())
				{
					// Copies the rotated image fully into memory, so the bytes stay usable after
					// the MediaFile is disposed further down.
					await patientPhoto.GetStreamWithImageRotatedForExternalStorage().CopyToAsync(ms);
					patientImage = ms.ToArray();

					await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.eClipboardCheckInPickPatPictureSelect, EServiceLogEnumX.eServiceType.eClipboard, EServiceLogEnumX.FKeyType.PatNum, PersistentProperties.GetClinicNumCur(), Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");
				}
			}
			if (ListActionItems.Any(x => x.ActionType == CheckinActionType.ImageCapture && !x.IsPatientPhoto))
			{
				List<ActionItem> listActionItems = ListActionItems.Where(x => x.ActionType == CheckinActionType.ImageCapture && !x.IsPatientPhoto).ToList();
				foreach (var image in listActionItems)
					if (image is ActionItem)
						if (!image.IsActionNeeded && image.IsValid<MediaFile>())
						{
							MediaFile file = image.GetTag<MediaFile>();
							
							using (MemoryStream ms = new MemoryStream())
							{
								await file.GetStreamWithImageRotatedForExternalStorage().CopyToAsync(ms);

								// Captures are matched back by Header equal to the item's Title.
								// With duplicate headers the bytes go to the first match; an item
								// with no match changes nothing.
								ImageCaptureX capture = Checkin.ListImageCaptures.FirstOrDefault(x => x.Header == image.Title);
								if (capture != null)
									capture.ImageBytes = ms.ToArray();
							}
						}
			}
			// Each exception type sets its own message. When the call does not succeed, the
			// loading page is hidden and the checklist stays open so the patient can retry.
			bool success = await ConnectionManager.Inst.RunWebMethod(
				async () =>
				{
					// Sheets and plans come from the item tags, and image bytes from
					// Checkin.ListImageCaptures as filled above. patientImage stays null when no
					// photo was taken.
					await Injection.Resolve<ICheckinStart>().SubmitCheckinInformation(
						Checkin.Patient.PatNum,
						ListActionItems.Where(x => x.ActionType == CheckinActionType.Sheet).Select(x => x.GetTag<SheetX>()).ToList(),
						patientImage,
						ListActionItems.Where(x => x.ActionType == CheckinActionType.TreatmentPlan).Select(x => x.GetTag<TreatmentPlanX>()).ToList(),
						Checkin.ListImageCaptures,
						ListActionItems.Where(x => x.ActionType == CheckinActionType.PaymentPlan).Select(x => x.GetTag<PaymentPlanX>()).ToList()
					);
				},
				async (WebException webEx) =>
				{
					SetError("Unable to establish a connection. Please check your internet connection.");
				},
				async (XamException xamEx) =>
				{
					SetError(xamEx.Message, xamEx);
				},
				async (Exception ex) =>
				{
					SetError("An unknown error occurred. Please try again or contact support.");
				}
			);
			if (!success)
			{
				await HideLoadingPage();
				return;
			}

			// Disposed only after a successful submit, so a retry after failure can read the photo
			// again.
			patientPhoto?.Dispose();

			await HideLoadingPage();
			// In a Byod session the patient is told of success and logged out. Otherwise the
			// device returns to a new CheckinPage marked ClipboardSubmitted.
			if (PersistentProperties.IsByodSession)
			{
				await DisplayAlert("Success", "Submission successful!", "Ok");

				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.eServicesLogout, EServiceLogEnumX.eServiceType.eClipboard, EServiceLogEnumX.FKeyType.PatNum, PersistentProperties.GetClinicNumCur(), Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");

				await LogoutEvents.Logout(this);
			}
			else
			{
				CheckinPage page = new CheckinPage();
				page.GetViewModel<CheckinVM>().CurCheckinStatus = CheckinStatus.ClipboardSubmitted;

				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.eClipboardCheckInAck, EServiceLogEnumX.eServiceType.eClipboard, EServiceLogEnumX.FKeyType.PatNum, PersistentProperties.GetClinicNumCur(), Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");
				
				NavigationManager.Inst.SetDetailPage(page);
			}
		});

		public IAsyncCommand<ActionItem> ItemSelectedCommand => SetCommandReentranceBlockAsync<ActionItem>(() => ItemSelectedCommand, async (actionItem) =>
		{
			if (actionItem == null)
				return;

			// Created before the type check, so selecting the payment item also replaces SheetVM.
			SheetVM = new SheetVM(this, actionItem);

			SetError("");
			await ShowLoadingPage("Loading...");
			// The payment item is marked done as soon as its page is pushed; no payment is
			// required first.
			if (actionItem.ActionType == CheckinActionType.Payment)
			{
				await NavigationManager.Inst.PushAsync(new PritaVia.Shared.Pages.Common.PatientPaymentPage(Checkin.Patient.PatNum), false);
				actionItem.IsActionNeeded = false;
				await HideLoadingPage();
				return;
			}

			await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
				EServiceLogEnumX.eServiceAction.eClipboardCheckInAckSheet, 
				EServiceLogEnumX.eServiceType.eClipboard, 
				EServiceLogEnumX.FKeyType.PatNum, 
				PersistentProperties.GetClinicNumCur(), 
				Checkin.Patient.PatNum,
				0,
				PersistentProperties.LogSessionGuid,
				$"Title: {actionItem.Title} : {actionItem.ActionType}");

			await NavigationManager.Inst.PushAsync(new SheetPage(SheetVM), false);
			await HideLoadingPage();
		});

		public IAsyncCommand RetrieveKioskSheets => SetCommandReentranceBlockAsync(() => RetrieveKioskSheets, async () =>
		{
			// Fetches the current sheets for this appointment and patient, reconciles
			// Checkin.Sheets with them, then rebuilds the list while keeping completed items.
			await ShowLoadingPage("Loading...");

			List<SheetX> listSheets = new List<SheetX>();
			if (!await ConnectionManager.Inst.RunWebMethod(
				async () =>
				{
					listSheets = await Injection.Resolve<ICheckinStart>().GetSheetsForKiosk(Checkin.CurAppointment.AptNum, Checkin.Patient.PatNum);
				},
				async (WebException webEx) =>
				{
					SetError("Unable to establish a connection. Please check your internet connection.");
				},
				async (XamException xamEx) =>
				{
					SetError(xamEx.Message, xamEx);
				},
				async (Exception ex) =>
				{
					SetError("An unknown error occurred. Please try again or contact support.");
				}
			)) { await HideLoadingPage(); return; }

			// Sheets the server no longer returns are collected, matched by SheetNum, before new
			// ones are appended, so new sheets are never counted as stale.
			List<SheetX> invalidSheets = Checkin.Sheets.FindAll(x => !listSheets.Any(y => y.SheetNum == x.SheetNum));
			Checkin.Sheets.AddRange(listSheets.FindAll(x => !Checkin.Sheets.Any(y => y.SheetNum == x.SheetNum)));

			invalidSheets.ForEach(sheet => Checkin.Sheets.Remove(sheet));
			// Orders the check-in sheets by their position in the server's list.
			Checkin.Sheets.Sort((a, b) => listSheets.IndexOf(a).CompareTo(listSheets.IndexOf(b)));

			// Snapshots are taken before the rebuild. Completed sheets that are still present are
			// matched again by tag reference; other completed items are matched by Title,
			// Description and type, and their tag (such as a captured MediaFile) is carried over.
			List<ActionItem> completedSheets = ListActionItems.ToList().Where(x => !x.IsActionNeeded && x.ActionType == CheckinActionType.Sheet && Checkin.Sheets.Contains(x.Tag)).ToList();
			List<ActionItem> completedActions = ListActionItems.ToList().Where(x => !x.IsActionNeeded && x.ActionType != CheckinActionType.Sheet).ToList();
			RefreshSheetActionItems();
			completedSheets.ForEach(x =>
			{
				// Each saved sheet is still in Checkin.Sheets, so the rebuilt list holds an item
				// with that same tag.
				ListActionItems.FirstOrDefault(y => y.Tag == x.Tag).IsActionNeeded = false;
			});
			completedActions.ForEach(x =>
			{
				ActionItem item = ListActionItems.FirstOrDefault(y => y.Title == x.Title && y.Description == x.Description && y.ActionType == x.ActionType);
				if (item == null)
					return;
				item.IsActionNeeded = false;
				item.Tag = x.Tag;
			});

			await HideLoadingPage();
		});

		/// <summary>
		/// Acts only when the first key is this patient's PatNum and a second key, the SheetNum, is
		/// present. Other pushes are ignored.
		/// </summary>
		public async Task HandlePushNotification(PushNotificationAction action, PushQueueItem item)
		{
			if (action.ListPrimaryKeys != null
				&& action.ListPrimaryKeys.Count >= 2
				&& action.ListPrimaryKeys[0] == Checkin.Patient.PatNum)
			{
				if (action.TypeOfPush == PushType.CI_AddSheet)
				{
					// An add push for a sheet already listed is ignored.
					if (ListActionItems
						.Where(x => x.ActionType == CheckinActionType.Sheet)
						.Any(x => x.GetTag<SheetX>().SheetNum == action.ListPrimaryKeys[1]))
					{
						return;
					}
					SheetX sheet = null;
					// Fetch errors are swallowed. The sheet then stays null and nothing is added.
					await ODException.SwallowAnyException(async () =>
					{
						sheet = await Injection.Resolve<ICheckinStart>().GetSingleSheet(Checkin.Patient.PatNum, action.ListPrimaryKeys[1]);
					});
					if (sheet is SheetX)
					{
						Checkin.Sheets.Add(sheet);
						ListActionItems.Add(new ActionItem { ActionType = CheckinActionType.Sheet, Tag = sheet, Title = sheet.Description });
						// Fills birthdate and names into the new sheet's fields. UpdateProperties
						// lets an open sheet page reflect the changed list.
						SetReadOnlySheetFieldValues();
						SheetVM?.UpdateProperties();
					}
					
				}
				else if (action.TypeOfPush == PushType.CI_RemoveSheet)
				{
					// Removed from the check-in data even when no list item matches.
					Checkin.Sheets.RemoveAll(x => x.SheetNum == action.ListPrimaryKeys[1]);

					ActionItem itemToRemove = ListActionItems.Where(x => x.ActionType == CheckinActionType.Sheet).FirstOrDefault(x => x.GetTag<SheetX>().SheetNum == action.ListPrimaryKeys[1]);
					if (itemToRemove != null)
					{
						ListActionItems.Remove(itemToRemove);

						if (SheetVM != null)
						{
							// When the removed sheet is the one open, its page is closed;
							// otherwise the open page is refreshed.
							if (SheetVM.ItemCur == itemToRemove)
								await NavigationManager.Inst.PopAsync();
							else
								SheetVM.UpdateProperties();
						}
					}
				}
			}
		}

		public async Task TryRemoveTreatmentPlan(long treatPlanNum)
		{
			// A missing TreatPlanNum does nothing. A match is removed, the open page is popped or
			// refreshed, its local file is deleted, and the patient sees a toast with the plan
			// heading.
			ActionItem itemToRemove = ListActionItems.FirstOrDefault(x => x.ActionType == CheckinActionType.TreatmentPlan && ((TreatmentPlanX)x.Tag).TreatPlanNum == treatPlanNum);
			if (itemToRemove == null)
				return;

			TreatmentPlanX tpX = (TreatmentPlanX)itemToRemove.Tag;
			ListActionItems.Remove(itemToRemove);

			if (SheetVM != null)
			{
				if (SheetVM.ItemCur == itemToRemove)
					await NavigationManager.Inst.PopAsync();
				else
					SheetVM.UpdateProperties();
			}
			
			await StorageManager.TryRemoveFile(tpX.LocalPath);
			Injection.Resolve<IToast>().ShowToastError("Treatment Plan is no longer available: " + tpX.Heading);
		}

		public async Task TryRemovePaymentPlan(long planNum)
		{
			// Same steps as the treatment-plan version, keyed on PayPlanNum, with a toast that
			// names no plan.
			ActionItem itemToRemove = ListActionItems.FirstOrDefault(x => x.ActionType == CheckinActionType.PaymentPlan && ((PaymentPlanX)x.Tag).PayPlanNum == planNum);
			if (itemToRemove == null)
				return;

			PaymentPlanX paymentPlan = (PaymentPlanX)itemToRemove.Tag;
			ListActionItems.Remove(itemToRemove);

			if (SheetVM != null)
			{
				if (SheetVM.ItemCur == itemToRemove)
					await NavigationManager.Inst.PopAsync();
				else
					SheetVM.UpdateProperties();
			}
			
			await StorageManager.TryRemoveFile(paymentPlan.LocalPath);
			Injection.Resolve<IToast>().ShowToastError("Payment Plan is no longer available.");
		}

		private void SetReadOnlySheetFieldValues()
		{
			if (Checkin == null)
				return;

			// Copies the patient's birthdate and names into every matching text field of the
			// current sheets.
			SetBirthdate(Checkin.Patient.Birthdate);
			SetFName(Checkin.Patient.FName);
			SetLName(Checkin.Patient.LName);
		}

		public void SetBirthdate(DateTime birthDate)
		{
			// Stored as the tick count in text, so the value is DateTime.Ticks rendered with
			// ToString().
			_listAllSheetFields
				.Where(x => x is SheetFieldTextBox && ((SheetFieldTextBox)x).IsBirthdateField)
				.ToList()
				.ForEach(x => x.OutputValue = birthDate.Ticks.ToString());
		}

		public void SetFName(string value)
		{
			_listAllSheetFields
				.Where(x => x is SheetFieldTextBox && ((SheetFieldTextBox)x).IsFirstName)
				.ToList()
				.ForEach(x => x.OutputValue = value);
		}

		public void SetLName(string value)
		{
			_listAllSheetFields
				.Where(x => x is SheetFieldTextBox && ((SheetFieldTextBox)x).IsLastName)
				.ToList()
				.ForEach(x => x.OutputValue = value);
		}

		public void PassTpToViewModel(TreatmentPlanX treatPlan)
		{
			// With no checklist view model open (this one is being built), the plan is listed on this one.
			if (!NavigationManager.Inst.IsOpen<CheckinChecklistVM>(out _, out CheckinChecklistVM viewModel))
				viewModel = this;

			// An existing item with the same TreatPlanNum is removed first, along with its local
			// file, so the plan is never listed twice.
			if (viewModel.ListActionItems != null
				&& viewModel.ListActionItems.Count > 0
				&& viewModel.ListActionItems.Any(x => x.ActionType == CheckinActionType.TreatmentPlan && x.Tag != null && ((TreatmentPlanX)x.Tag).TreatPlanNum == treatPlan.TreatPlanNum))
			{
				ActionItem itemToRemove = viewModel.ListActionItems.First(x => x.ActionType == CheckinActionType.TreatmentPlan && ((TreatmentPlanX)x.Tag).TreatPlanNum == treatPlan.TreatPlanNum);
				TreatmentPlanX tpX = (TreatmentPlanX)itemToRemove.Tag;

				viewModel.ListActionItems.Remove(itemToRemove);
				// The file removal and PopAsync are not awaited, so this method returns before
				// they finish.
				StorageManager.TryRemoveFile(tpX.LocalPath);

				if (SheetVM != null)
				{
					if (SheetVM.ItemCur == itemToRemove)
						NavigationManager.Inst.PopAsync();
					else
						SheetVM.UpdateProperties();
				}
			}
			// The replacement is always pending, even when the removed item had been completed.
			ActionItem actionItem = new ActionItem
			{
				Title = treatPlan.Heading,
				IsActionNeeded = true,
				ActionType = CheckinActionType.TreatmentPlan,
				Tag = treatPlan,
			};
			ListActionItems.Add(actionItem);
		}

		public void PassPayPlanToViewModel(PaymentPlanX paymentPlan)
		{
			// Unlike treatment plans, nothing is added unless a checklist page is open.
			if (!NavigationManager.Inst.IsOpen<CheckinChecklistVM>(out _, out CheckinChecklistVM viewModel))
				return;

			if (viewModel.ListActionItems != null
				&& viewModel.ListActionItems.Count > 0
				&& viewModel.ListActionItems.Any(x => x.ActionType == CheckinActionType.PaymentPlan && x.Tag != null && ((PaymentPlanX)x.Tag).PayPlanNum == paymentPlan.PayPlanNum))
			{
				ActionItem itemToRemove = viewModel.ListActionItems.First(x => x.ActionType == CheckinActionType.PaymentPlan && ((PaymentPlanX)x.Tag).PayPlanNum == paymentPlan.PayPlanNum);
				PaymentPlanX paymentPlanX = (PaymentPlanX)itemToRemove.Tag;

				viewModel.ListActionItems.Remove(itemToRemove);
				StorageManager.TryRemoveFile(paymentPlanX.LocalPath);

				if (SheetVM != null)
				{
					if (SheetVM.ItemCur == itemToRemove)
						NavigationManager.Inst.PopAsync();
					else
						SheetVM.UpdateProperties();
				}
			}
			ActionItem actionItem = new ActionItem
			{
				Title = paymentPlan.Heading,
				IsActionNeeded = true,
				ActionType = CheckinActionType.PaymentPlan,
				Tag = paymentPlan,
			};
			ListActionItems.Add(actionItem);
		}

		public override async Task OnPagePopped()
		{
			// The three cleanups run concurrently, and each swallows its own errors, so one
			// failure doesn't stop the others.
			await Task.WhenAll(
			ODException.SwallowAnyException(async () =>
				{
					await StorageManager.ClearDirectory(DirectoryType.TreatmentPlan);
				}),
			ODException.SwallowAnyException(async () =>
				{
					await StorageManager.ClearDirectory(DirectoryType.PatientPayment);
				}),
			ODException.SwallowAnyException(async () =>
				{
					await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
				})
			);
		}
	}
}
