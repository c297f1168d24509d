/*
 * Builds and runs a patient check-in checklist from a CheckinX. The constructor turns the
 * check-in's sheets, treatment plans, requested image captures, optional patient photo and
 * optional payment entry into action items, then copies the patient's birthdate and name into
 * matching sheet fields. Selecting an item opens a payment page or a SheetPage through a new
 * SheetVM, which is kept in a field. Push notifications and the remove and replace methods edit
 * the list, then either pop the open sheet page or refresh that SheetVM. Submitting checks the
 * required items, collects photo bytes and sends everything in one web call. Leaving the page
 * clears local sheet, treatment plan and patient data.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PritaVia.Base;
using PritaVia.Shared.Pages.Common;
using RenneRen;
using WeldaNex.WebTypes;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamPage()]
	public class CheckinChecklistVM : ViewModelBase, IPushHandler
	{
		#region Fields

		/// <summary>
		/// Every action item comes from this object; when it is null the constructor stops early,
		/// leaving the list empty and the header unset.
		/// </summary>
		public readonly CheckinX Checkin;

		#endregion Fields

		#region Properties

		public ObservableCollection<ActionItem> ListActionItems { get => GetBindableProperty(() => ListActionItems, new ObservableCollection<ActionItem>()); set => SetBindableProperty(() => ListActionItems, value); }
		/// <summary>
		/// The getter returns null, so after the setter raises the change a bound list reads back
		/// no selection and the same row can be tapped again; the tap itself is handled by
		/// ItemSelectedCommand.
		/// </summary>
		public ActionItem SelectedItem
		{
			get => null;
			set
			{
				RaisePropertyChanged(() => SelectedItem);
			}
		}

		/// <summary>
		/// Rebuilt on each access from items whose tag is a SheetX, so sheets added later are
		/// included: two sheets with 5 and 3 fields give a list of 8.
		/// </summary>
		private List<SheetFieldAbs> _listAllSheetFields => ListActionItems.Where(x => x.IsValid<SheetX>()).Select(x => x.GetTag<SheetX>()).SelectMany(x => x.ListSheetFields).ToList();

		/// <summary>
		/// Replaced on every item selection; the removal and replacement paths compare its ItemCur
		/// with the removed item to choose between popping the page and refreshing it.
		/// </summary>
		public SheetVM SheetVM;

		#endregion Properties

		#region Lifecycle

		public CheckinChecklistVM(CheckinX checkin)
		{
			Checkin = checkin;

			if (Checkin == null) return;

			// With a hygienist the text reads like "Welcome to your appointment with {hygienist}
			// and {provider}."; see ProviderHeaderHelper.
			Header = $"Hello, {Checkin.Patient.DisplayFirstName}!\nWelcome to your appointment with {ProviderHeaderHelper()}.";

			RefreshSheetActionItems();

			// Must run after the list is built, because it writes only into fields of sheets
			// already in ListActionItems.
			SetReadOnlySheetFieldValues();
		}

		/// <summary>
		/// Replaces the list with a new collection, dropping any completion state and captured
		/// photos; RefreshKioskSheets restores them afterwards. Items are added in a fixed order:
		/// sheets, treatment plans, requested captures, patient photo, then payment.
		/// </summary>
		private void RefreshSheetActionItems()
		{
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

			foreach (var plan in Checkin.ListTreatmentPlans)
			{
				// Goes through the same path as later treatment plan updates, so an item whose
				// TreatPlanNum is already listed on an open checklist is replaced rather than
				// duplicated.
				PassTpToViewModel(plan);
			}

			if (!Checkin.ListImageCaptures.IsNullOrEmpty())
			{
				foreach (var capture in Checkin.ListImageCaptures)
				{
					// These items have no Tag yet; the captured MediaFile is later read from the
					// Tag, and at submit the item is matched back to its capture by Title equal to
					// Header.
					ListActionItems.Add(new ActionItem
					{
						Title = capture.Header,
						Description = capture.Instructions,
						ActionType = CheckinActionType.ImageCapture,
						IsPatientPhoto = false
					});
				}
			}

			if (Checkin.DoTakePicture)
			{
				ListActionItems.Add(new ActionItem
				{
					Title = $"Patient Photo",
					Description = "Please take a self portrait",
					ActionType = CheckinActionType.ImageCapture,
					IsPatientPhoto = true
				});
			}

			if (Checkin.MakePayment)
			{
				ListActionItems.Add(new ActionItem
				{
					Title = "Make Payment and View Statements",
					Description = "Make payment and view past statements",
					ActionType = CheckinActionType.Payment,
					IsPatientPhoto = false,
					Tag = Checkin.Patient
				});
			}
		}

        #endregion Lifecycle

        #region Helpers

        /// <summary>
        /// Uses PreferredName when present, otherwise "FName LName". Example: a provider with no
        /// preferred name and a hygienist with preferred name H gives "H and FName LName".
        /// </summary>
        private string ProviderHeaderHelper()
		{
			var provider = Checkin.CurAppointment.Provider.PreferredName;
			if (provider.IsNullOrEmpty())
			{
				provider = Checkin.CurAppointment.Provider.FName + " " + Checkin.CurAppointment.Provider.LName;
			}

			// Without a hygienist only the provider's name is returned.
			if (Checkin.CurAppointment.Hygienist == null) return provider;

			var hygienist = Checkin.CurAppointment.Hygienist.PreferredName;
			if (hygienist.IsNullOrEmpty())
			{
				hygienist = Checkin.CurAppointment.Hygienist.FName + " " + Checkin.CurAppointment.Hygienist.LName;
			}

			return $"{hygienist} and {provider}";
		}

		#endregion Helpers

		#region Commands

		/// <summary>
		/// The reentrance block stops a second tap from starting a parallel submission while this
		/// one awaits.
		/// </summary>
		public IAsyncCommand SubmitCommand => SetCommandReentranceBlockAsync(() => SubmitCommand, async () =>
		{
			SetError();

			// Sheets, treatment plans and payment plans are required, so any of them still needing
			// action blocks the submit; photos and payment items do not.
			if (ListActionItems.Any(x => x.ActionType.In(CheckinActionType.Sheet, CheckinActionType.TreatmentPlan, CheckinActionType.PaymentPlan) && x.IsActionNeeded))
			{
				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.CheckinRequiredFormsIncomplete, EServiceLogEnumX.eServiceType.CheckInClassic, 0, PersistentProperties.GetClinicNumCur(), Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");
				SetError("Please complete all forms.");
				return;
			}

			// Missing photos are optional: the user may confirm and go on, or cancel, which ends
			// the command without submitting.
			if (ListActionItems.Any(x => x.ActionType == CheckinActionType.ImageCapture && x.IsPatientPhoto && x.IsActionNeeded))
			{
				if (!await DisplaySubmitCancel("Patient Picture", "You have not taken a Patient Photo. Would you like to submit anyway?"))
				{
					return;
				}
			}

			if (ListActionItems.Any(x => x.ActionType == CheckinActionType.ImageCapture && !x.IsPatientPhoto && x.IsActionNeeded))
			{
				if (!await DisplaySubmitCancel("Image Capture", "You have not taken a Requested Photo. Would you like to submit anyway?"))
				{
					return;
				}
			}

			// Reached only when the user chose to submit without a patient photo, so it logs that
			// choice.
			if (ListActionItems.Any(x => x.ActionType == CheckinActionType.ImageCapture && x.IsPatientPhoto && x.IsActionNeeded))
			{
				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.CheckinPageLeftWithoutTakingPhoto, EServiceLogEnumX.eServiceType.CheckInClassic, 0, PersistentProperties.GetClinicNumCur(), Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");
			}

			await ShowLoadingPage("Submitting...");

			byte[] patientImage = null;
			MediaFile patientPhoto = null;

			// Only the first patient photo item is used, and only when it is marked done and its
			// Tag holds a MediaFile.
			var ai = ListActionItems.FirstOrDefault(x => x.ActionType == CheckinActionType.ImageCapture && x.IsPatientPhoto);
			if (ai != null && !ai.IsActionNeeded && ai.IsValid<MediaFile>())
			{
				patientPhoto = ai.GetTag<MediaFile>();
				using var ms = new System.IO.MemoryStream();
				// The rotated image stream is copied fully into memory so the bytes can be sent in
				// the web call.
				await (patientPhoto.GetStreamWithImageRotatedForExternalStorage()).CopyToAsync(ms);
				patientImage = ms.ToArray();
				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.CheckinPatientPhotoTaken, EServiceLogEnumX.eServiceType.CheckInClassic, 0, PersistentProperties.GetClinicNumCur(), Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid);
			}

			MediaFile image = null;
			// Each completed requested capture has its bytes written into the first
			// ListImageCaptures entry whose Header equals the item Title; that list is then sent
			// as it stands.
			if (ListActionItems.Any(x => x.ActionType == CheckinActionType.ImageCapture && !x.IsPatientPhoto))
			{
				var listImages = ListActionItems.Where(x => x.ActionType == CheckinActionType.ImageCapture && !x.IsPatientPhoto).ToList();
				foreach (ActionItem actionItem in listImages)
				{
					if (actionItem != null && !actionItem.IsActionNeeded && actionItem.IsValid<MediaFile>())
					{
						image = actionItem.GetTag<MediaFile>();
						using var ms = new System.IO.MemoryStream();
						await (image.GetStreamWithImageRotatedForExternalStorage()).CopyToAsync(ms);
						var captureX = Checkin.ListImageCaptures.FirstOrDefault(x => x.Header == actionItem.Title);
						if (captureX != null)
						{
							captureX.ImageBytes = ms.ToArray();
						}
					}
				}
			}

			// RunWebMethod reports success as a bool, and each failure kind sets its own error
			// message instead of throwing.
			bool success = await ConnectionManager.Inst.RunWebMethod(async () =>
			{
				await Injection.Resolve<ICheckinStart>().SubmitCheckinInformation(
							Checkin.Patient.PatNum,
							ListActionItems.Where(x => x.ActionType == CheckinActionType.Sheet).Select(x => x.GetTag<SheetX>()).ToList(),
							patientImage,
							ListActionItems.Where(x => x.ActionType == CheckinActionType.TreatmentPlan).Select(x => x.GetTag<TreatmentPlanX>()).ToList(),
							Checkin.ListImageCaptures,
							ListActionItems.Where(x => x.ActionType == CheckinActionType.PaymentPlan).Select(x => x.GetTag<PaymentPlanX>()).ToList()
							);
			}, webEx: async webEx =>
			{
				SetError("Unable to establish a connection. Please check your internet connection.");
			}, xamEx: async xamEx =>
			{
				SetError(xamEx.Message, xamEx);
			}, ex: async ex =>
			{
				SetError("An unknown error occurred. Please try again or contact support.");
			});

			// On failure the photo is not disposed and the list is unchanged, so the user can
			// submit again.
			if (!success)
			{
				await HideLoadingPage();
				return;
			}

			patientPhoto?.Dispose();

			await HideLoadingPage();

			// In a BYOD session the user sees a confirmation and is logged out; otherwise a fresh
			// CheckinPage is shown with its status set to Submitted.
			if (PersistentProperties.IsByodSession)
			{
				await DisplayAlert("Success", "Submission successful!");
				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.CheckinSubmitSuccessDisplayed, EServiceLogEnumX.eServiceType.CheckInClassic, 0, PersistentProperties.GetClinicNumCur(), Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid);
				await LogoutEvents.Logout(this);
			}
			else
			{
				var page = new CheckinPage();
				page.GetViewModel<CheckinVM>().CurCheckinStatus = CheckinStatus.Submitted;
				await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.CheckinSubmitSuccessRedirect, EServiceLogEnumX.eServiceType.CheckInClassic, 0, PersistentProperties.GetClinicNumCur(), Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid);
				
				NavigationManager.Inst.SetDetailPage(page);
			}
		});

		/// <summary>
		/// SheetVM is created before the type check, so even a payment item replaces the field.
		/// </summary>
		public IAsyncCommand<ActionItem> ItemSelectedCommand => SetCommandReentranceBlockAsync<ActionItem>(() => ItemSelectedCommand, async (actionItem) =>
		{
			if (actionItem == null) return;
			SheetVM = new SheetVM(this, actionItem);
			SetError();

			await ShowLoadingPage();

			// A payment item counts as done as soon as its page has been pushed.
			if (actionItem.ActionType == CheckinActionType.Payment)
			{
				await NavigationManager.Inst.PushAsync(new PatientPaymentPage(Checkin.Patient.PatNum));
				actionItem.IsActionNeeded = false;
				await HideLoadingPage();
				return;
			}

			await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.CheckinPageEnteredIntendToStartFilling, EServiceLogEnumX.eServiceType.CheckInClassic, 0, PersistentProperties.GetClinicNumCur(), Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, $"Title: {actionItem.Title} : {actionItem.ActionType}");
			await NavigationManager.Inst.PushAsync(new SheetPage(SheetVM));
			await HideLoadingPage();

		});

		public IAsyncCommand RetrieveKioskSheets => SetCommandReentranceBlockAsync(() => RetrieveKioskSheets, async () =>
		{
			await RefreshKioskSheets();
		});

		#endregion Commands

		#region Process Push Notifications

		/// <summary>
		/// ListPrimaryKeys holds the patient number at index 0 and the sheet number at index 1;
		/// fewer than two keys or a different patient means the push is ignored.
		/// </summary>
		public async Task HandlePushNotification(PushNotificationAction action, PushQueueItem item)
		{
			if (action.ListPrimaryKeys == null || action.ListPrimaryKeys.Count < 2 || action.ListPrimaryKeys[0] != Checkin.Patient.PatNum) return;

			if (action.TypeOfPush == PushType.CI_AddSheet)
			{
				// A sheet already in the list is not fetched again, so repeated add pushes do not
				// create duplicates.
				if (ListActionItems.Where(x => x.ActionType == CheckinActionType.Sheet).Any(x => x.GetTag<SheetX>().SheetNum == action.ListPrimaryKeys[1])) return;

				SheetX sheet = null;
				// Any fetch error is swallowed and leaves sheet null, so nothing is added.
				await ODException.SwallowAnyException(async () =>
				{
					sheet = await Injection.Resolve<ICheckinStart>().GetSingleSheet(Checkin.Patient.PatNum, action.ListPrimaryKeys[1]);
				});

				if (sheet != null)
				{
					Checkin.Sheets.Add(sheet);
					ListActionItems.Add(new ActionItem { ActionType = CheckinActionType.Sheet, Tag = sheet, Title = sheet.Description });
					// The new sheet's name and birthdate fields are filled, and an open sheet view
					// is told to refresh.
					SetReadOnlySheetFieldValues();
					SheetVM?.UpdateProperties();
				}
			}
			else if (action.TypeOfPush == PushType.CI_RemoveSheet)
			{
				// The sheet is dropped from both the model and the list; if it is the one on
				// screen its page is popped, otherwise the open sheet view is refreshed.
				Checkin.Sheets.RemoveAll(x => x.SheetNum == action.ListPrimaryKeys[1]);
				var item1 = ListActionItems.Where(x => x.ActionType == CheckinActionType.Sheet).FirstOrDefault(x => x.GetTag<SheetX>().SheetNum == action.ListPrimaryKeys[1]);
				if (item1 != null)
				{
					ListActionItems.Remove(item1);
					if (SheetVM != null)
					{
						if (SheetVM.ItemCur == item1)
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

		/// <summary>
		/// The Tag cast relies on TreatmentPlan items always carrying a TreatmentPlanX. The local
		/// file is deleted after any navigation, then the user is told with a toast.
		/// </summary>
		public async Task TryRemoveTreatmentPlan(long treatPlanNum)
		{
			var item = ListActionItems.FirstOrDefault(x => x.ActionType == CheckinActionType.TreatmentPlan && ((TreatmentPlanX)x.Tag).TreatPlanNum == treatPlanNum);
			if (item == null) return;

			var tpX = (TreatmentPlanX)item.Tag;

			ListActionItems.Remove(item);

			if (SheetVM != null)
			{
				if (SheetVM.ItemCur == item)
				{
					await NavigationManager.Inst.PopAsync();
				}
				else
				{
					SheetVM.UpdateProperties();
				}
			}
			await StorageManager.TryRemoveFile(tpX.LocalPath);

			Injection.Resolve<IToast>().ShowToastError($"Treatment Plan is no longer available: {tpX.Heading}", ToastLength.Short);
		}

		/// <summary>
		/// Same steps as TryRemoveTreatmentPlan, for payment plans matched by PayPlanNum.
		/// </summary>
		public async Task TryRemovePaymentPlan(long planNum)
		{
			var item = ListActionItems.FirstOrDefault(x => x.ActionType == CheckinActionType.PaymentPlan && ((PaymentPlanX)x.Tag).PayPlanNum == planNum);
			if (item == null) return;

			var paymentPlan = (PaymentPlanX)item.Tag;

			ListActionItems.Remove(item);

			if (SheetVM != null)
			{
				if (SheetVM.ItemCur == item)
				{
					await NavigationManager.Inst.PopAsync();
				}
				else
				{
					SheetVM.UpdateProperties();
				}
			}
			await StorageManager.TryRemoveFile(paymentPlan.LocalPath);

			Injection.Resolve<IToast>().ShowToastError("Payment Plan is no longer available.", ToastLength.Short);
		}

		#endregion Process Push Notifications

		#region Sheet Field Updates

		/// <summary>
		/// Writes the patient's birthdate and names into every flagged text box field of every
		/// listed sheet.
		/// </summary>
		private void SetReadOnlySheetFieldValues()
		{
			if (Checkin == null) return;

			SetBirthdate(Checkin.Patient.Birthdate);
			SetFName(Checkin.Patient.FName);
			SetLName(Checkin.Patient.LName);
		}

		public void SetBirthdate(DateTime birthDate)
		{
			// The date is stored as its tick count in text; DateTime.MinValue, for example,
			// becomes "0".
			_listAllSheetFields.Where(x => x is SheetFieldTextBox box && box.IsBirthdateField).ToList().ForEach(x => x.OutputValue = birthDate.Ticks.ToString());
		}

		public void SetFName(string value)
		{
			_listAllSheetFields.Where(x => x is SheetFieldTextBox box && box.IsFirstName).ToList().ForEach(x =>
			{
				x.OutputValue = value;
			});
		}

		public void SetLName(string value)
		{
			_listAllSheetFields.Where(x => x is SheetFieldTextBox box && box.IsLastName).ToList().ForEach(x =>
			{
				x.OutputValue = value;
			});
		}

		#endregion Sheet Field Updates

		#region Events

		/// <summary>
		/// Looks for an open checklist page and falls back to this instance. A plan with the same
		/// TreatPlanNum is removed from that page's list, its file deletion is started without
		/// awaiting, and the open sheet view is popped or refreshed. The new item is then added to
		/// this instance's list, marked as needing action.
		/// </summary>
		public void PassTpToViewModel(TreatmentPlanX treatPlan)
		{
			//This functionality is now a loop that handles multiple TPs
			if (!NavigationManager.Inst.IsOpen<CheckinChecklistVM>(out Page? page, out var viewModel)) viewModel = this;

			//Replace the current tp if it already exists
			if (viewModel.ListActionItems != null && viewModel.ListActionItems.Count > 0 && viewModel.ListActionItems.Any(x => x.ActionType == CheckinActionType.TreatmentPlan && x.Tag != null && ((TreatmentPlanX)x.Tag).TreatPlanNum == treatPlan.TreatPlanNum))
			{
				var oldTp = viewModel.ListActionItems.First(x => x.ActionType == CheckinActionType.TreatmentPlan && ((TreatmentPlanX)x.Tag).TreatPlanNum == treatPlan.TreatPlanNum);
				var tpX = (TreatmentPlanX)oldTp.Tag;
				viewModel.ListActionItems.Remove(oldTp);
				StorageManager.TryRemoveFile(tpX.LocalPath);

				if (SheetVM != null)
				{
					if (SheetVM.ItemCur == oldTp)
					{
						NavigationManager.Inst.PopAsync();
					}
					else
					{
						SheetVM.UpdateProperties();
					}
				}
			}

			var actionItem = new ActionItem
			{
				Title = treatPlan.Heading,
				IsActionNeeded = true,
				ActionType = CheckinActionType.TreatmentPlan,
				Tag = treatPlan
			};

			ListActionItems.Add(actionItem);
		}

		/// <summary>
		/// Payment plans enter the list only through this method. It returns without adding
		/// anything when no checklist page is open; otherwise it replaces a listed plan with the
		/// same PayPlanNum as in PassTpToViewModel.
		/// </summary>
		public void PassPayPlanToViewModel(PaymentPlanX paymentPlan)
		{
			//This functionality is now a loop that handles multiple PayPlans
			if (!NavigationManager.Inst.IsOpen<CheckinChecklistVM>(out Page? page, out var viewModel)) return;

			//Replace the current payPlan if it already exists
			if (viewModel.ListActionItems != null && viewModel.ListActionItems.Count > 0 && viewModel.ListActionItems.Any(x => x.ActionType == CheckinActionType.PaymentPlan && x.Tag != null && ((PaymentPlanX)x.Tag).PayPlanNum == paymentPlan.PayPlanNum))
			{
				var oldPayPlan = viewModel.ListActionItems.First(x => x.ActionType == CheckinActionType.PaymentPlan && ((PaymentPlanX)x.Tag).PayPlanNum == paymentPlan.PayPlanNum);
				var paymentPlanX = (PaymentPlanX)oldPayPlan.Tag;
				viewModel.ListActionItems.Remove(oldPayPlan);
				StorageManager.TryRemoveFile(paymentPlanX.LocalPath);

				if (SheetVM != null)
				{
					if (SheetVM.ItemCur == oldPayPlan)
					{
						NavigationManager.Inst.PopAsync();
					}
					else
					{
						SheetVM.UpdateProperties();
					}
				}
			}

			var actionItem = new ActionItem
			{
				Title = paymentPlan.Heading,
				IsActionNeeded = true,
				ActionType = CheckinActionType.PaymentPlan,
				Tag = paymentPlan
			};

			ListActionItems.Add(actionItem);
		}

		/// <summary>
		/// The three clean-up tasks run concurrently, and each swallows its own exceptions so one
		/// failure does not stop the others.
		/// </summary>
		public override async Task OnPagePopped()
		{
			await Task.WhenAll(
				ODException.SwallowAnyException(
					async () => await StorageManager.ClearDirectory(DirectoryType.Sheets)
				),
				ODException.SwallowAnyException(
					async () => await StorageManager.ClearDirectory(DirectoryType.TreatmentPlans)
				),
				ODException.SwallowAnyException(
					async () => await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice()
				)
			);
		}

		#endregion Events

		/// <summary>
		/// Fetches the kiosk sheet list and reconciles Checkin.Sheets with it. Existing sheet
		/// objects that are still listed are kept so filled-in values survive, new ones are added
		/// and missing ones removed. The checklist is then rebuilt and earlier completion states
		/// are reapplied.
		/// </summary>
		private async Task RefreshKioskSheets()
		{
			// Gets all sheets.
			await ShowLoadingPage();
			List<SheetX> listSheets = new List<SheetX>();
			bool success = await ConnectionManager.Inst.RunWebMethod(async () =>
			{
				listSheets = await Injection.Resolve<ICheckinStart>().GetSheetsForKiosk(Checkin.CurAppointment.AptNum, Checkin.Patient.PatNum);
			}, webEx: async webEx =>
			{
				SetError("Unable to establish a connection. Please check your internet connection.");
			}, xamEx: async xamEx =>
			{
				SetError(xamEx.Message, xamEx);
			}, ex: async ex =>
			{
				SetError("An unknown error occurred. Please try again or contact support.");
			});

			if (!success)
			{
				await HideLoadingPage();
				return;
			}

			List<SheetX> sheetToRemove = Checkin.Sheets.FindAll(x => !listSheets.Any(y => y.SheetNum == x.SheetNum));
			Checkin.Sheets.AddRange(listSheets.FindAll(x => !Checkin.Sheets.Any(y => y.SheetNum == x.SheetNum)));
			// Removal happens after the add, using a snapshot taken before it, so newly added
			// sheets are never removed.
			sheetToRemove.ForEach(sheet => Checkin.Sheets.Remove(sheet));

			// Set sorting since removing then adding rearranges sheets
			Checkin.Sheets.Sort((a, b) => listSheets.IndexOf(a).CompareTo(listSheets.IndexOf(b)));

			// Both snapshots are taken before the rebuild discards the old items: completed sheets
			// still in the model, and every completed non-sheet item.
			var actionItemsToBeRemoved = ListActionItems.ToList().Where(x => !x.IsActionNeeded && x.ActionType == CheckinActionType.Sheet && Checkin.Sheets.Contains(x.Tag)).ToList();
			var listChecks = ListActionItems.ToList().Where(x => x.IsActionNeeded == false && x.ActionType != CheckinActionType.Sheet).ToList();

			//Refresh the model
			RefreshSheetActionItems();
			// Kept sheet objects are reused as tags by the rebuild, so matching by Tag finds the
			// new item for each completed sheet.
			actionItemsToBeRemoved.ForEach(x => ListActionItems.FirstOrDefault(y => y.Tag == x.Tag).IsActionNeeded = false);
			listChecks.ForEach(x =>
			{
				// Non-sheet items have no shared object, so they are matched by Title, Description
				// and ActionType, and the old Tag is copied back so a captured photo survives the
				// refresh.
				var actionX = ListActionItems.FirstOrDefault(y => y.Title == x.Title && y.Description == x.Description && y.ActionType == x.ActionType);
				if (actionX == null) return;
				actionX.IsActionNeeded = false;
				actionX.Tag = x.Tag;
			});

			await HideLoadingPage();
		}
	}
}
