/*
 * Builds a check-in checklist with one row per sheet on the check-in, plus a "Patient Photo" row
 * when a picture is requested. It writes the patient's first name, last name and birthdate into
 * matching fields on those sheets. Submitting requires every sheet row to be done and asks for
 * confirmation when the photo row is still open. It then sends the sheets and the photo bytes
 * through a web method and opens the family list. Push notifications for this patient add or
 * remove sheets, keeping `Checkin.Sheets`, the rows and any open `SheetVM` in step.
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
using System.Threading.Tasks;

namespace PritaVia.Shared.Checkin
{
    public class CheckinChecklistVM : ViewModelBase, IPushHandler
    {
        /// <summary>
        /// May be null; the constructor then returns at once, leaving no header and no rows.
        /// </summary>
        public readonly CheckinX Checkin = null;
        /// <summary>
        /// Holds the view model of the sheet opened most recently; the push handler uses it to
        /// refresh or close that page.
        /// </summary>
        public SheetVM SheetVM;

        public ObservableCollection<ActionItem> ListActionItems
        {
            get => GetBindableProperty(() => ListActionItems, new ObservableCollection<ActionItem>());
            set => SetBindableProperty(() => ListActionItems, value);
        }

        public ActionItem SelectedItem
        {
            get => null; //this doesn't need to do anything, as we don't change the background color of the item when it is selected
            // The assigned value is discarded; raising the notification makes bindings read the
            // null getter again.
            set => RaisePropertyChanged(() => SelectedItem);
        }

        /// <summary>
        /// Recomputed from the current rows on every access, so sheets added or removed later are
        /// included. Rows whose Tag is not a `SheetX` (such as the photo row) add nothing. For
        /// example, two sheets with 3 and 4 fields give 7 fields.
        /// </summary>
        private List<SheetFieldAbs> _listAllSheetFields => ListActionItems
            .Where(x => x.IsValid<SheetX>())
            .Select(x => x.GetTag<SheetX>())
            .SelectMany(x => x.ListSheetFields)
            .ToList();

        public CheckinChecklistVM(CheckinX checkin)
        {
            Checkin = checkin;
            if (Checkin == null)
                return;
            Header = $"Hello, {Checkin.Patient.DisplayFirstName}!\nWelcome to your appointment with {ProviderHeaderHelper()}.";
            ListActionItems = new ObservableCollection<ActionItem>();
            foreach (var x in Checkin.Sheets) {
                ListActionItems.Add(new ActionItem
                {
                    Title = x.Description,
                    Tag = x,
                    ActionType = CheckinActionType.Sheet
                });
            }
            // The photo row is added after all sheet rows and starts with no Tag.
            if (Checkin.DoTakePicture) {
                ListActionItems.Add(new ActionItem
                {
                    Title = "Patient Photo",
                    ActionType = CheckinActionType.PatientPhoto
                });
            }
            // Must run after the rows are built, because the field list is read from
            // `ListActionItems`.
            SetReadOnlySheetFieldValues();
        }

        private string ProviderHeaderHelper()
        {
            var primaryProv = Checkin.CurAppointment.Provider.FName + " " + Checkin.CurAppointment.Provider.LName;
            // With hygienist Ann Lee and provider Bob Ray, this gives "Ann Lee and Bob Ray";
            // without a hygienist, only "Bob Ray".
            if (Checkin.CurAppointment.Hygienist is null)
                return primaryProv;
            else {
                return Checkin.CurAppointment.Hygienist.FName + " " + Checkin.CurAppointment.Hygienist.LName + " and " + primaryProv;
            }
        }

        public IAsyncCommand SubmitCommand => SetCommandReentranceBlockAsync(() => SubmitCommand, async () => {
            // Clears any earlier error before validating again.
            SetError("");
            // An unfinished sheet blocks submission outright, while a missing photo only triggers
            // a prompt.
            if (ListActionItems.Any(x => x.ActionType == CheckinActionType.Sheet && x.IsActionNeeded)) {
                SetError("Please complete all forms.");
                return;
            }
            if (ListActionItems.Any(x => x.ActionType == CheckinActionType.PatientPhoto && x.IsActionNeeded)) {
                if (!await DisplaySubmitCancel("Patient Picture", "You have not taken a Patient Photo. Would you like to submit anyway?")) {
                    return;
                }
            }
            await ShowLoadingPage("Submitting...");
            byte[] patientImage = null;
            MediaFile patientPhoto = null;
            var photoAction = ListActionItems.FirstOrDefault(x => x.ActionType == CheckinActionType.PatientPhoto);
            // The photo is sent only when its row is marked done and its Tag holds a `MediaFile`;
            // otherwise `patientImage` stays null.
            if (photoAction != null 
                && !photoAction.IsActionNeeded
                && photoAction.IsValid<MediaFile>()) {
                patientPhoto = photoAction.GetTag<MediaFile>();
                using (var ms = new MemoryStream()) {
                    // Copies the rotated image stream into memory so it can be sent as a byte
                    // array.
                    await patientPhoto.GetStreamWithImageRotatedForExternalStorage().CopyToAsync(ms);
                    patientImage = ms.ToArray();
                }
            }
            // A false result means the call failed and one of the three handlers has set the error
            // text; the page stays open and only the loading page is hidden.
            if (!await ConnectionManager.Inst.RunWebMethod(async () => {
                await Injection.Resolve<ICheckinStart>().SubmitCheckinInformation(
                    Checkin.Patient.PatNum,
                    ListActionItems.Where(x => x.ActionType == CheckinActionType.Sheet).Select(x => x.GetTag<SheetX>()).ToList(),
                    patientImage);
            }, async (webEx) => {
                SetError("Unable to establish a connection. Please check your internet connection.");
            }, async (xamEx) => {
                SetError(xamEx.Message);
            }, async (ex) => {
                SetError("An unknown error occurred. Please try again or contact support.");
            })) {
                await HideLoadingPage();
                return;
            }
            // The photo is disposed only after a successful submit, so a failed attempt can still
            // use it on retry.
            patientPhoto?.Dispose();
            await HideLoadingPage();
            var checkinPage = new CheckinPage();
            // Opens a new check-in page directly at the family list step.
            checkinPage.GetViewModel<CheckinVM>().CurCheckinStatus = CheckinStatus.FamilyList;
            NavigationManager.Inst.SetDetailPage(checkinPage);
        });

        public IAsyncCommand<ActionItem> ItemSelectedCommand => SetCommandReentranceBlockAsync<ActionItem>(() => ItemSelectedCommand, async (actionItem) =>
        {
            if (actionItem == null)
                return;
            // Replaced before navigation on each selection, so the push handler always compares
            // against the sheet that is open.
            SheetVM = new SheetVM(this, actionItem);
            SetError("");
            await ShowLoadingPage("Loading...");
            await NavigationManager.Inst.PushAsync(new SheetPage(SheetVM), false);
            await HideLoadingPage();
        });

        public async Task HandlePushNotification(PushNotificationAction action, PushQueueItem item)
        {
            // Index 0 is the patient number and index 1 the sheet number; pushes for other
            // patients or with fewer than two keys are ignored.
            if (action.ListPrimaryKeys == null
                || action.ListPrimaryKeys.Count < 2
                || action.ListPrimaryKeys[0] != Checkin.Patient.PatNum) {
                return;
            }
            if (action.TypeOfPush == PushType.CI_AddSheet) {
                // Duplicate add pushes for a sheet already listed are dropped.
                if (ListActionItems.Where(x => x.ActionType == CheckinActionType.Sheet).Any(x => x.GetTag<SheetX>().SheetNum == action.ListPrimaryKeys[1])) {
                    return; //This has already been added to our checkin list.
                }
                SheetX sheet = null;
                // Fetch errors are swallowed, leaving `sheet` null so nothing is added.
                await ODException.SwallowAnyException(async () => sheet = await Injection.Resolve<ICheckinStart>().GetSingleSheet(Checkin.Patient.PatNum, action.ListPrimaryKeys[1]));
                if (sheet != null) {
                    Checkin.Sheets.Add(sheet);
                    ListActionItems.Add(new ActionItem
                    {
                        ActionType = CheckinActionType.Sheet,
                        Tag = sheet,
                        Title = sheet.Description
                    });
                    // Fills the name and birthdate fields again so the new sheet gets them too.
                    SetReadOnlySheetFieldValues();
                    SheetVM?.UpdateProperties();
                }
            }
            else if (action.TypeOfPush == PushType.CI_RemoveSheet) {
                // Removes the sheet from the check-in data even when no row matches it.
                Checkin.Sheets.RemoveAll(x => x.SheetNum == action.ListPrimaryKeys[1]);
                var sheetTodel = ListActionItems
                    .Where(x => x.ActionType == CheckinActionType.Sheet)
                    .FirstOrDefault(x => x.GetTag<SheetX>().SheetNum == action.ListPrimaryKeys[1]);
                if (sheetTodel != null) {
                    ListActionItems.Remove(sheetTodel);
                    if (SheetVM != null) {
                        // If the removed sheet is the one on screen, its page is closed; otherwise
                        // the open sheet only refreshes.
                        if (SheetVM.ItemCur == sheetTodel) {
                            await NavigationManager.Inst.PopAsync();
                        }
                        else {
                            SheetVM.UpdateProperties();
                        }
                    }
                }
            }
        }

        private void SetReadOnlySheetFieldValues()
        {
            // Guards against a check-in that was null in the constructor.
            if (Checkin == null)
                return;
            SetBirthdate(Checkin.Patient.Birthdate);
            SetFName(Checkin.Patient.FName);
            SetLName(Checkin.Patient.LName);
        }

        public void SetBirthdate(DateTime birthDate)
        {
            _listAllSheetFields
                .Where(x => x is SheetFieldTextBox s && s.IsBirthdateField)
                .ToList()
                .ForEach(x => {
                    // The birthdate is stored as its tick count written as text, not as a
                    // formatted date.
                    x.OutputValue = birthDate.Ticks.ToString();
                });
        }

        public void SetFName(string value)
        {
            _listAllSheetFields
                .Where(x => x is SheetFieldTextBox s && s.IsFirstName)
                .ToList()
                .ForEach(x =>
                {
                    x.OutputValue = value;
                });
        }

        public void SetLName(string value)
        {
            _listAllSheetFields
                .Where(x => x is SheetFieldTextBox s && s.IsLastName)
                .ToList()
                .ForEach(x =>
                {
                    x.OutputValue = value;
                });
        }
    }

    /// <summary>
    /// One checklist row. `ActionType` selects how it is handled, and `Tag` holds its payload.
    /// </summary>
    public class ActionItem : ExtendedBindableObject
    {
        public string Title { get; set; }
        public bool IsActionNeeded 
        {
            // Starts as true, so a new row counts as unfinished until something sets it to false.
            get => GetBindableProperty(() => IsActionNeeded, true);
            set => SetBindableProperty(() => IsActionNeeded, value);
        }
        public CheckinActionType ActionType { get; set; }
        /// <summary>
        /// Sheet rows always get a `SheetX` here, which lets callers use `GetTag&lt;SheetX&gt;()`
        /// on them without checking first.
        /// </summary>
        public object Tag;
        public bool IsValid<T>()
        {
            if (Tag == null) 
                return false;
            if (!(Tag is T))
                return false;
            return true;
        }
        public T GetTag<T>()
        {
            // Throws instead of returning a default value, so callers whose Tag may be empty or of
            // another type test `IsValid` first.
            if (!IsValid<T>())
                throw new Exception("ActionItem.Tag is not a valid " + typeof(T)); 
            return (T) Tag;
        }
    }
}
