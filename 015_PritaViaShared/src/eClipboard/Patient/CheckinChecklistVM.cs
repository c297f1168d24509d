/*
 * Builds and drives a patient check-in checklist. The constructor turns the check-in's sheets,
 * treatment plans, requested images, optional patient photo and optional payment entry into
 * ActionItem rows, each keeping its backing object in Tag. Selecting a row opens a sheet page or
 * the payment page, while push notifications and the remove and pass methods add or drop rows and
 * keep any open SheetVM in step. SubmitCommand checks the rows, reads captured photos into bytes
 * and sends everything in one web call. Popping the page clears stored documents and the patient
 * from the device.
 */
using PritaVia.Base;
using WeldaNex.WebTypes;
using Plugin.Media.Abstractions;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.IO;
using System.ComponentModel;
using PritaVia.Shared.Pages.Common;

namespace PritaVia.Shared.eClipboard.Patient {
	[XamPage(8, false)]
	public class CheckinChecklistVM : ViewModelBase, IPushHandler {
		/// <summary>
		/// May be null; the constructor then returns at once, leaving Header unset and the list at
		/// its empty default.
		/// </summary>
		public readonly CheckinX Checkin;
		/// <summary>
		/// Replaced on every row selection; the removal paths compare its ItemCur with the removed
		/// row to choose between popping the page and refreshing it.
		/// </summary>
		public SheetVM SheetVM;

		public ObservableCollection<ActionItem> ListActionItems {
			// The getter supplies a new empty collection as the default when nothing has been set.
			get => GetBindableProperty(() => ListActionItems, new ObservableCollection<ActionItem>());
			set => SetBindableProperty(() => ListActionItems, value);
		}

		/// <summary>
		/// Always reads as null and stores nothing; the setter only raises PropertyChanged for the
		/// binding.
		/// </summary>
		public ActionItem SelectedItem {
			get => null;
			set => RaisePropertyChanged(() => SelectedItem);
		}

		/// <summary>
		/// Recomputed on each access as a new list: only rows whose Tag is a SheetX contribute, and
		/// their fields are flattened into one list.
		/// </summary>
		List<SheetFieldAbs> _listAllSheetFields => ListActionItems.Where(x => x.IsValid<SheetX>()).Select(x => x.GetTag<SheetX>()).SelectMany(x => x.ListSheetFields).ToList();

		public CheckinChecklistVM(CheckinX checkin) {
			Checkin = checkin;
			if(Checkin == null) { return; }
			Header = $"Hello, {Checkin.Patient.DisplayFirstName}!\nWelcome to your appointment with {ProviderHeaderHelper()}.";
			ListActionItems = new ObservableCollection<ActionItem>();
			foreach(var curSheetX in Checkin.Sheets) {
				ListActionItems.Add(new ActionItem {
					Title = curSheetX.Description,
					Tag = curSheetX,
					ActionType = CheckinActionType.Sheet
				});
			}
			// Treatment plans are added after the sheets; PassTpToViewModel also drops a
			// same-numbered plan row from any checklist already open.
			foreach(var item in Checkin.ListTreatmentPlans) {
				PassTpToViewModel(item);
			}
			// These rows carry no Tag. At submit they are matched back to ListImageCaptures by
			// Title equal to Header, so captures sharing a Header resolve to the first match.
			if(!Checkin.ListImageCaptures.IsNullOrEmpty()) {
				foreach(var imageCapture in Checkin.ListImageCaptures) {
					ListActionItems.Add(new ActionItem {
						Title = imageCapture.Header,
						Description = imageCapture.Instructions,
						ActionType = CheckinActionType.ImageCapture,
						IsPatientPhoto = false
					});
				}
			}
			if(Checkin.DoTakePicture) {
				ListActionItems.Add(new ActionItem {
					Title = "Patient Photo",
					Description = "Please take a self portrait",
					ActionType = CheckinActionType.ImageCapture,
					IsPatientPhoto = true
				});
			}
			if(Checkin.MakePayment) {
				ListActionItems.Add(new ActionItem {
					Title = "Make Payment and View Statements",
					Description = "Make payment and view past statements",
					ActionType = CheckinActionType.Payment,
					IsPatientPhoto = false,
					Tag = Checkin.Patient
				});
			}
			// Runs after every row exists, so the name and birthdate fields of all sheets get the
			// patient's values.
			SetReadOnlySheetFieldValues();
		}

		/// <summary>
		/// Uses PreferredName, else "FName LName", and puts a hygienist before the provider.
		/// Example: hygienist FName "X", LName "Y", no preferred name, and provider PreferredName
		/// "P" give "X Y and P".
		/// </summary>
		string ProviderHeaderHelper() {
			var header1 = Checkin.CurAppointment.Provider.PreferredName;
			if(header1.IsNullOrEmpty()) {
				header1 = $"{Checkin.CurAppointment.Provider.FName} {Checkin.CurAppointment.Provider.LName}";
			}
			if(Checkin.CurAppointment.Hygienist == null) { return header1; }
			var header2 = Checkin.CurAppointment.Hygienist.PreferredName;
			if(header2.IsNullOrEmpty()) {
				header2 = $"{Checkin.CurAppointment.Hygienist.FName} {Checkin.CurAppointment.Hygienist.LName}";
			}
			return $"{header2} and {header1}";
		}

		public IAsyncCommand SubmitCommand {
			get => SetCommandReentranceBlockAsync(() => SubmitCommand
				, async () => {
 					SetError("");
 					// Unfinished sheets, treatment plans and payment plans block submission
 					// outright. Photos only ask for confirmation, and Payment rows are not
 					// checked.
 					if(ListActionItems.Any(x => x.ActionType.In(CheckinActionType.Sheet, CheckinActionType.TreatmentPlan, CheckinActionType.PaymentPlan) && x.IsActionNeeded)) {
 						SetError("Please complete all forms.");
 						return;
 					}
 					// The patient photo and requested photos get separate prompts; declining
 					// either one ends the command before anything is sent.
 					if(ListActionItems.Any(x => x.ActionType == CheckinActionType.ImageCapture && x.IsPatientPhoto && x.IsActionNeeded)) {
 						if(!await DisplaySubmitCancel("Patient Picture", "You have not taken a Patient Photo. Would you like to submit anyway?")) {
 							return;
 						}
 					}
 					if(ListActionItems.Any(x => x.ActionType == CheckinActionType.ImageCapture && !x.IsPatientPhoto && x.IsActionNeeded)) {
 						if(!await DisplaySubmitCancel("Image Capture", "You have not taken a Requested Photo. Would you like to submit anyway?")) {
 							return;
 						}
 					}
 					// From here the failure branch must hide this loading page before it returns.
 					await ShowLoadingPage("Submitting...");
 					byte[] patientImage = null;
 					MediaFile patientPhoto = null;
 					var patientPhotoField = ListActionItems.FirstOrDefault(x => x.ActionType == CheckinActionType.ImageCapture && x.IsPatientPhoto);
 					// Read only when the row is done and its Tag holds a MediaFile; otherwise
 					// patientImage stays null and is sent as null.
 					if(patientPhotoField != null && !patientPhotoField.IsActionNeeded && patientPhotoField.IsValid<MediaFile>()) {
 						patientPhoto = patientPhotoField.GetTag<MediaFile>();
						using(var ms = new MemoryStream()) {
 						await patientPhoto.GetStreamWithImageRotatedForExternalStorage().CopyToAsync(ms);
 						patientImage = ms.ToArray();
						}
					}
 					MediaFile miscPhoto = null;
 					// Each finished capture's bytes are written into the ListImageCaptures entry
 					// whose Header equals the row Title. A row with no such entry is read but its
 					// bytes are not sent.
 					if(ListActionItems.Any(x => x.ActionType == CheckinActionType.ImageCapture && !x.IsPatientPhoto)) {
						var miscPhotoFields = ListActionItems.Where(x => x.ActionType == CheckinActionType.ImageCapture && !x.IsPatientPhoto).ToList();
						foreach(var image in miscPhotoFields) {
							if(image != null && !image.IsActionNeeded && image.IsValid<MediaFile>()) {
								miscPhoto = image.GetTag<MediaFile>();
								using(var ms = new MemoryStream()) {
									await miscPhoto.GetStreamWithImageRotatedForExternalStorage().CopyToAsync(ms);
									var listItem = Checkin.ListImageCaptures.FirstOrDefault(x => x.Header == image.Title);
									if(listItem != null) {
										listItem.ImageBytes = ms.ToArray();
									}
								}
							}
						}
					}
 					// RunWebMethod returns false on failure. The handlers set a message by
 					// exception kind: connection trouble, the app exception's own message, or a
 					// generic text.
 					if(!await ConnectionManager.Inst.RunWebMethod(async () => {
 						// Rows are unwrapped with GetTag, which throws if a row of that type holds
 						// a Tag of another type.
 						await Injection.Resolve<ICheckinStart>().SubmitCheckinInformation(Checkin.Patient.PatNum
 							, ListActionItems.Where(x => x.ActionType == CheckinActionType.Sheet).Select(x => x.GetTag<SheetX>()).ToList()
 							, patientImage
 							, ListActionItems.Where(x => x.ActionType == CheckinActionType.TreatmentPlan).Select(x => x.GetTag<TreatmentPlanX>()).ToList()
							, Checkin.ListImageCaptures
							, ListActionItems.Where(x => x.ActionType == CheckinActionType.PaymentPlan).Select(x => x.GetTag<PaymentPlanX>()).ToList()
						);
					}, async webEx => {
 						SetError("Unable to establish a connection. Please check your internet connection.");
 					}, async xamEx => {
 						SetError(xamEx.Message);
 					}, async ex => {
 						SetError("An unknown error occurred. Please try again or contact support.");
 					})) {
 						await HideLoadingPage();
 						return;
 					}
					// Disposed only after a successful send, so after a failure the photo stays
					// attached to its row.
					patientPhoto?.Dispose();
 					await HideLoadingPage();
 					//For BYOD Devices we want to return to the initial page and sign them out.
 					//For clinic devices, we want to navigate them to the Route Page of Checkin.
 					if(PersistentProperties.IsByodSession) {
 						await DisplayAlert("Success","Submission successful!","Ok");
 						await LogoutEvents.Logout(this, false);
 					}
 					else {
 						// Non-BYOD path: a fresh check-in page set to the family list replaces the
 						// detail page.
 						var routePage = new CheckinPage();
 						routePage.GetViewModel<CheckinVM>().CurCheckinStatus = CheckinStatus.FamilyList;
 						NavigationManager.Inst.SetDetailPage(routePage);
 					}
 				});
		}

		public IAsyncCommand<ActionItem> ItemSelectedCommand {
			get => SetCommandReentranceBlockAsync<ActionItem>(() => ItemSelectedCommand
				, async (actionItem) => {
					// A null selection is ignored.
					if(actionItem == null) { return; }
					// Rebuilt for every selection, Payment included, so ItemCur always refers to
					// the last row opened.
					this.SheetVM = new SheetVM(this, actionItem);
					SetError("");
					await ShowLoadingPage("Loading...");
					// Payment rows are marked done once the payment page is pushed, whatever
					// happens on that page.
					if(actionItem.ActionType == CheckinActionType.Payment) {
						await NavigationManager.Inst.PushAsync(new PatientPaymentPage(Checkin.Patient.PatNum));
						actionItem.IsActionNeeded = false;
 					await HideLoadingPage();
						return;
					}
					await NavigationManager.Inst.PushAsync(new SheetPage(this.SheetVM));
 				await HideLoadingPage();
				});
		}

		/// <summary>
		/// Key 0 must equal the current patient's number and key 1 is the sheet number; fewer than
		/// two keys, or another patient, leaves the list unchanged.
		/// </summary>
		public async Task HandlePushNotification(PushNotificationAction action, PushQueueItem item) {
			if(action.ListPrimaryKeys == null || action.ListPrimaryKeys.Count < 2 || action.ListPrimaryKeys[0] != Checkin.Patient.PatNum) { return; } //Sanity check; This should 100% never hit.
			if(action.TypeOfPush == PushType.CI_AddSheet) {
				// A sheet already in the list is not added twice.
				if(ListActionItems.Where(x => x.ActionType == CheckinActionType.Sheet).Any(x => x.GetTag<SheetX>().SheetNum == action.ListPrimaryKeys[1])) {
					return; //Make sure we don't already have this sheet attached.
				}
				SheetX sheet = null;
				// Fetch errors are swallowed; the sheet then stays null and nothing is added.
				await ODException.SwallowAnyException(async () => {
					sheet = await Injection.Resolve<ICheckinStart>().GetSingleSheet(Checkin.Patient.PatNum, action.ListPrimaryKeys[1]);
				});
				if(sheet != null) {
					Checkin.Sheets.Add(sheet); //Add the new sheet.
					ListActionItems.Add(new ActionItem {
						ActionType = CheckinActionType.Sheet,
						Tag = sheet,
						Title = sheet.Description
					});
					// Rerun so the new sheet's read-only fields are filled; existing sheets are
					// rewritten with the same values.
					SetReadOnlySheetFieldValues(); //Update our sheet fields with the full patient information.
					SheetVM?.UpdateProperties();
				}
			}
			else if(action.TypeOfPush == PushType.CI_RemoveSheet) {
				// Removed from Checkin.Sheets even when no matching row is found below.
				Checkin.Sheets.RemoveAll(x => x.SheetNum == action.ListPrimaryKeys[1]); //Remove the old sheet and update the view based on any found changes.
				var actionItem = ListActionItems.Where(x => x.ActionType == CheckinActionType.Sheet).FirstOrDefault(x => x.GetTag<SheetX>().SheetNum == action.ListPrimaryKeys[1]);
				if(actionItem == null) { return; }
				ListActionItems.Remove(actionItem);
				if(SheetVM == null) { return; }
				// If the removed sheet is the one on screen its page is popped; otherwise the open
				// SheetVM only refreshes.
				if(SheetVM.ItemCur == actionItem) {
					await NavigationManager.Inst.PopAsync();
				}
				else {
					SheetVM.UpdateProperties();
				}
			}
		}

		/// <summary>
		/// Tag is cast directly, so a TreatmentPlan row with a null Tag would throw here rather
		/// than be skipped.
		/// </summary>
		public async Task TryRemoveTreatmentPlan(long treatPlanNum) {
			var item = ListActionItems.FirstOrDefault(x => x.ActionType == CheckinActionType.TreatmentPlan && ((TreatmentPlanX)x.Tag).TreatPlanNum == treatPlanNum);
			if(item == null) { return; }
			var tpX = (TreatmentPlanX)item.Tag;
			ListActionItems.Remove(item);
			if(SheetVM != null) {
				if(SheetVM.ItemCur == item) {
					await NavigationManager.Inst.PopAsync();
				}
				else {
					SheetVM.UpdateProperties();
				}
			}
			// The local file is removed after the row and page are updated, and the toast names
			// the plan's heading.
			await StorageManager.TryRemoveFile(tpX.LocalPath);
			Injection.Resolve<IToast>().ShowToastError($"Treatment Plan is no longer available: {tpX.Heading}", ToastLength.Long);
		}

		/// <summary>
		/// Same flow as TryRemoveTreatmentPlan, matched by PayPlanNum and followed by a generic
		/// toast.
		/// </summary>
		public async Task TryRemovePaymentPlan(long planNum) {
			var item = ListActionItems.FirstOrDefault(x => x.ActionType == CheckinActionType.PaymentPlan && ((PaymentPlanX)x.Tag).PayPlanNum == planNum);
			if(item == null) { return; }
			var paymentPlan = (PaymentPlanX)item.Tag;
			ListActionItems.Remove(item);
			if(SheetVM != null) {
				if(SheetVM.ItemCur == item) {
					await NavigationManager.Inst.PopAsync();
				}
				else {
					SheetVM.UpdateProperties();
				}
			}
			await StorageManager.TryRemoveFile(paymentPlan.LocalPath);
			Injection.Resolve<IToast>().ShowToastError("Payment Plan is no longer available.", ToastLength.Long);
		}

		/// <summary>
		/// Called from the constructor and after a pushed sheet arrives; with no check-in it does
		/// nothing.
		/// </summary>
		void SetReadOnlySheetFieldValues() {
			if(Checkin == null) { return; }
			SetBirthdate(Checkin.Patient.Birthdate);
			SetFName(Checkin.Patient.FName);
			SetLName(Checkin.Patient.LName);
		}

		/// <summary>
		/// Writes the birthdate as its tick count in text into every birthdate text box across all
		/// sheets.
		/// </summary>
		public void SetBirthdate(DateTime birthDate) => _listAllSheetFields.Where(x => x is SheetFieldTextBox SFTB && SFTB.IsBirthdateField).ToList().ForEach(x => x.OutputValue = birthDate.Ticks.ToString());

		/// <summary>
		/// Writes the value into every first-name text box across all sheets.
		/// </summary>
		public void SetFName(string value) => _listAllSheetFields.Where(x => x is SheetFieldTextBox SFTB && SFTB.IsFirstName).ToList().ForEach(x => x.OutputValue = value);

		/// <summary>
		/// Writes the value into every last-name text box across all sheets.
		/// </summary>
		public void SetLName(string value) => _listAllSheetFields.Where(x => x is SheetFieldTextBox SFTB && SFTB.IsLastName).ToList().ForEach(x => x.OutputValue = value);

		/// <summary>
		/// During construction no checklist may be open yet, so curVm falls back to this one. A
		/// same-numbered plan row is removed from curVm along with its file, but the new row is
		/// always added to this instance.
		/// </summary>
		public void PassTpToViewModel(TreatmentPlanX treatPlan) {
			// With no CheckinChecklistVM open (this one is being built), the plan is listed on this one.
			if(!NavigationManager.Inst.IsOpen<CheckinChecklistVM>(out _, out var curVm)) { curVm = this; }
			if(curVm.ListActionItems != null && curVm.ListActionItems.Count > 0 && curVm.ListActionItems.Any(x => x.ActionType == CheckinActionType.TreatmentPlan && x.Tag != null && ((TreatmentPlanX)x.Tag).TreatPlanNum == treatPlan.TreatPlanNum)) {
				var item = curVm.ListActionItems.First(x => x.ActionType == CheckinActionType.TreatmentPlan && ((TreatmentPlanX)x.Tag).TreatPlanNum == treatPlan.TreatPlanNum);
				var tpX = (TreatmentPlanX)item.Tag;
				curVm.ListActionItems.Remove(item);
				StorageManager.TryRemoveFile(tpX.LocalPath);
				// Checks this instance's SheetVM, not the one held by curVm.
				if(SheetVM != null) {
					if(SheetVM.ItemCur == item) {
						NavigationManager.Inst.PopAsync();
					}
					else {
						SheetVM.UpdateProperties();
					}
				}
			}
			// IsActionNeeded is set to true explicitly, matching the ActionItem default.
			var actionItem = new ActionItem {
				Title = treatPlan.Heading,
				IsActionNeeded = true,
				ActionType = CheckinActionType.TreatmentPlan,
				Tag = treatPlan
			};
			ListActionItems.Add(actionItem);
		}

		public void PassPayPlanToViewModel(PaymentPlanX paymentPlan) {
			// Unlike PassTpToViewModel, nothing is added when no checklist page is open.
			if(!NavigationManager.Inst.IsOpen<CheckinChecklistVM>(out _, out var curVm)) { return; }
			if(curVm.ListActionItems != null && curVm.ListActionItems.Count > 0 && curVm.ListActionItems.Any(x => x.ActionType == CheckinActionType.PaymentPlan && x.Tag != null && ((PaymentPlanX)x.Tag).PayPlanNum == paymentPlan.PayPlanNum)) {
				var item = curVm.ListActionItems.First(x => x.ActionType == CheckinActionType.PaymentPlan && ((PaymentPlanX)x.Tag).PayPlanNum == paymentPlan.PayPlanNum);
				var paymentPlanX = (PaymentPlanX)item.Tag;
				curVm.ListActionItems.Remove(item);
				StorageManager.TryRemoveFile(paymentPlanX.LocalPath);
				if(SheetVM != null) {
					if(SheetVM.ItemCur == item) {
						NavigationManager.Inst.PopAsync();
					}
					else {
						SheetVM.UpdateProperties();
					}
				}
			}
			var actionItem = new ActionItem {
				Title = paymentPlan.Heading,
				IsActionNeeded = true,
				ActionType = CheckinActionType.PaymentPlan,
				Tag = paymentPlan
			};
			ListActionItems.Add(actionItem);
		}

		/// <summary>
		/// Runs the three cleanups at once; each swallows its own exception, so one failure does
		/// not stop the others.
		/// </summary>
		public async override Task OnPagePopped() {
			await Task.WhenAll(
				ODException.SwallowAnyException(async () => {
					await StorageManager.ClearDirectory(DirectoryType.PDF);
				}),
				ODException.SwallowAnyException(async () => {
					await StorageManager.ClearDirectory(DirectoryType.eClipboard_Documents);
				}),
				ODException.SwallowAnyException(async () => {
					//Clear the current patient from our application.
					await Injection.Resolve<ICheckinStart>().ClearPatientFromDevice();
				})
			);
		}
	}
	/// <summary>
	/// One checklist row. By ActionType, Tag holds a SheetX, TreatmentPlanX, PaymentPlanX or the
	/// Patient, and is checked for a MediaFile on image rows.
	/// </summary>
	public class ActionItem : ExtendedBindableObject {
		public object Tag;

		public string Title { get; set; }
		public string Description { get; set; }

		public bool IsActionNeeded {
			// Defaults to true, so every row starts as pending until something clears it.
			get => GetBindableProperty(() => IsActionNeeded, true);
			set => SetBindableProperty(() => IsActionNeeded, value);
		}

		public CheckinActionType ActionType { get; set; }
		///<summary>Returns <see langword="true"/> if this <see cref="ActionItem"/> has a valid tag of the specified type.</summary>
		public bool IsValid<T>() {
			if(Tag == null) { return false; }
			if(!(Tag is T)) { return false; }
			return true;
		}

		public bool IsPatientPhoto { get; set; }
		///<summary>Cast the object in this <see cref="ActionItem"/>'s tag to the specified type.</summary>
		///<exception cref="Exception">Thrown if Tag does not exist or is not of the specified type.</exception>
		public T GetTag<T>() {
			// The message names the requested type, and both a null Tag and a wrong type throw.
			if(!IsValid<T>()) { throw new Exception($"ActionItem.Tag is not a valid {typeof(T).ToString()}"); }
			return (T)Tag;
		}
	}
}
