/*
 * Drives one step at a time of a check-in checklist, or a single sheet on its own, and turns the
 * current ActionItem into what the page binds to: a sheet form, a photo capture, a treatment plan
 * or payment plan signature, or a payment page. With a parent checklist view model, Previous and
 * Next move through the parent's ListActionItems and call SetPageForAction, which rebuilds the
 * field wrappers and fires OnSheetSet. In sheet-only mode there is no parent; Save and Delete call
 * web methods, and a snapshot sheet is copied back over the edited one if the page is left without
 * a successful save. The nested bindable classes wrap sheet fields for the UI and write user input
 * straight into each field's OutputValue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    [XamPage(11, false)]
    public class SheetVM : ViewModelBase
    {
        /// <summary>
        /// Null in sheet-only mode. The computed properties reach it through ?., but the Previous,
        /// Next and signing commands read it directly, so those need the checklist constructor.
        /// </summary>
        private readonly CheckinChecklistVM _parentVM;
        /// <summary>
        /// Snapshot that ResetSheet copies back over the edited sheet. It is set only by the
        /// sheet-only constructor, which Save and the unsaved-pop path both depend on.
        /// </summary>
        private readonly SheetX _oldSheet;
        /// <summary>
        /// Becomes true only after SaveSheetCommand's update call succeeds. OnPagePopped checks it
        /// to decide whether to restore the snapshot.
        /// </summary>
        private bool _didSave = false;

        /// <summary>
        /// Invoked at the end of every SetPageForAction call, once ItemCur and the field wrappers
        /// already hold the new item.
        /// </summary>
        public Action OnSheetSet;

        /// <summary>
        /// The attribute names each computed property derived from ItemCur. UpdateProperties
        /// re-raises ItemCur after in-place changes to its Tag or IsActionNeeded, which do not
        /// replace the object.
        /// </summary>
        [ODBindableProperty(nameof(Header), nameof(ProgressText), nameof(IsFirstItem), nameof(IsLastItem), nameof(PhotoSource), nameof(IsSheetPage), nameof(IsPhotoValid), nameof(SelectedItemTP), nameof(SelectedItemPP))]
        public ActionItem ItemCur { get => GetBindableProperty<ActionItem>(() => ItemCur); set => SetBindableProperty<ActionItem>(() => ItemCur, value); }
        /// <summary>
        /// Null unless the item is a treatment plan. The as-cast also yields null if Tag holds some
        /// other type.
        /// </summary>
        public TreatmentPlanX SelectedItemTP => (ItemCur.ActionType != CheckinActionType.TreatmentPlan) ? null : ItemCur.Tag as TreatmentPlanX;
        public PaymentPlanX SelectedItemPP => (ItemCur.ActionType != CheckinActionType.PaymentPlan) ? null : ItemCur.Tag as PaymentPlanX;

        /// <summary>
        /// The getter falls back to an empty list. SetPageForAction replaces the whole list for
        /// sheet pages only, so non-sheet pages keep the previous sheet's wrappers.
        /// </summary>
        public List<SheetFieldBindable> ListSheetFieldBindables { get => GetBindableProperty<List<SheetFieldBindable>>(() => ListSheetFieldBindables, new List<SheetFieldBindable>()); set => SetBindableProperty<List<SheetFieldBindable>>(() => ListSheetFieldBindables, value); }
        /// <summary>
        /// True only when the sheet-only constructor was used.
        /// </summary>
        public bool IsSheetOnly { get => GetBindableProperty<bool>(() => IsSheetOnly); set => SetBindableProperty<bool>(() => IsSheetOnly, value); }
        /// <summary>
        /// For the third of five items this gives "3/5". With no parent, both lifted operands are
        /// null and print as empty text, giving just "/".
        /// </summary>
        public string ProgressText => $"{_parentVM?.ListActionItems.IndexOf(ItemCur) + 1}/{_parentVM?.ListActionItems.Count}";
        public bool IsFirstItem => _parentVM?.ListActionItems.IndexOf(ItemCur) == 0;
        /// <summary>
        /// With no parent, both sides are null and nullable equality treats null == null as true.
        /// Sheet-only pages therefore count as the last item, and Next just pops the page.
        /// </summary>
        public bool IsLastItem => _parentVM?.ListActionItems.IndexOf(ItemCur) == _parentVM?.ListActionItems.Count - 1;
        /// <summary>
        /// A photo step counts as valid once its action is no longer needed, which happens after
        /// TakePhotoCommand stores a photo.
        /// </summary>
        public bool IsPhotoValid => !ItemCur.IsActionNeeded;
        public bool IsSheetPage => ItemCur.ActionType == CheckinActionType.Sheet;
        public ImageSource PhotoSource
        {
            get
            {
                // The stream factory calls GetStream each time the image source loads, so the
                // MediaFile in Tag must stay undisposed while it is shown. Any other state falls
                // back to the embedded placeholder resource.
                if (ItemCur.ActionType == CheckinActionType.ImageCapture && ItemCur.Tag != null && ItemCur.Tag is MediaFile)
                {
                    return ImageSource.FromStream(() => ItemCur.GetTag<MediaFile>().GetStream());
                }
                return ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png", Assembly.GetAssembly(typeof(ViewModelBase)));
            }
        }

        //Because xaml parser needs it
        public SheetVM()
        {

        }

        /// <summary>
        /// Checklist mode: navigation and signing commands work against the parent's item list.
        /// </summary>
        public SheetVM(CheckinChecklistVM parentVM, ActionItem itemCur)
        {
            _parentVM = parentVM;
            SetPageForAction(itemCur);
        }

        /// <summary>
        /// Sheet-only mode. IsSheetOnly is set before SetPageForAction so that bindings and
        /// OnSheetSet already see the mode.
        /// </summary>
        public SheetVM(ActionItem itemCur, SheetX oldSheet)
        {
            _parentVM = null;
            _oldSheet = oldSheet;
            IsSheetOnly = true;
            SetPageForAction(itemCur);
        }

        /// <summary>
        /// Runs when the page leaves the stack, whether by Save, Delete, Next on the last item, or
        /// back navigation.
        /// </summary>
        public override async Task OnPagePopped()
        {
            if (IsSheetPage)
            {
                // A sheet step is re-judged here by Validate, so leaving with invalid fields keeps
                // the step marked as needed in the checklist.
                ItemCur.IsActionNeeded = !Validate();
            }
            if (_parentVM != null)
            {
                // Detaches this view model from the parent so the parent no longer points at a
                // popped page.
                _parentVM.SheetVM = null;
            }
            if (_oldSheet != null && _didSave == false)
            {
                // Tag is the same SheetX object the field wrappers have been writing into. Copying
                // the snapshot over it undoes the unsaved edits in place.
                var sheetTag = (SheetX)ItemCur.Tag;
                ResetSheet(ref sheetTag);
            }
            NavigationManager.Inst.SetIsGestureEnabled(true);
            return;
        }

        /// <summary>
        /// Logs the click, loads the item one index earlier and shows it. Unlike Next, it does not
        /// validate the current page first. A payment item pushes the payment page and is marked
        /// done as soon as that page is pushed.
        /// </summary>
        public IAsyncCommand PreviousCommand => SetCommandReentranceBlockAsync(() => PreviousCommand, async () =>
        {
            if (IsFirstItem) { return; }
            await ShowLoadingPage("Loading...");
            await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.eSignIn_PreviousButtonClicked, EServiceLogEnumX.eServiceType.EClipboard, EServiceLogEnumX.FKeyType.Undefined, PersistentProperties.GetClinicNumCur(), _parentVM.Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");
            ActionItem previous = _parentVM.ListActionItems[_parentVM.ListActionItems.IndexOf(ItemCur) - 1];
            SetPageForAction(previous);
            if (previous.ActionType == CheckinActionType.Payment)
            {
                await NavigationManager.Inst.PushAsync(new Pages.Common.PatientPaymentPage(previous.GetTag<PatientX>().PatNum), isBlocking: false);
                previous.IsActionNeeded = false;
            }
            await HideLoadingPage();

        });
        /// <summary>
        /// Logs the click before NextActionItem does any validation, so a click that fails
        /// validation is still logged.
        /// </summary>
        public IAsyncCommand NextCommand => SetCommandReentranceBlockAsync(() => NextCommand, async () =>
        {
            await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.eSignIn_NextButtonClicked, EServiceLogEnumX.eServiceType.EClipboard, EServiceLogEnumX.FKeyType.Undefined, PersistentProperties.GetClinicNumCur(), _parentVM.Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");
            await NextActionItem();
        });
        /// <summary>
        /// Takes a small front-camera photo at quality 90. If the camera permission is refused, a
        /// MediaPermissionException is caught and an alert shown, and photo stays null, so the item
        /// is left unchanged.
        /// </summary>
        public IAsyncCommand TakePhotoCommand => SetCommandReentranceBlockAsync(() => TakePhotoCommand, async () =>
        {
            if (await PermissionIsGranted<Permissions.Camera>(true) == false) { return; }
            var options = new StoreCameraMediaOptions() { DefaultCamera = CameraDevice.Front, CompressionQuality = 90, PhotoSize = PhotoSize.Small };
            MediaFile photo = null;
            try
            {
                photo = await CrossMedia.Current.TakePhotoAsync(options);
            }
            catch (MediaPermissionException)
            {
                await DisplayAlert("Permissions Needed", "Go to the settings menu on this device and allow this app to access the camera", "Cancel");
            }
            if (photo != null)
            {
                // Disposes the previous photo before replacing it. This relies on Tag holding a
                // MediaFile whenever it is non-null on a photo step.
                if (ItemCur.Tag != null)
                {
                    ItemCur.GetTag<MediaFile>().Dispose();
                    ItemCur.Tag = null;
                }
                ItemCur.Tag = photo;
                ItemCur.IsActionNeeded = false;
                UpdateProperties();
            }
        });
        /// <summary>
        /// Plain SetCommand with no reentrance block. It disposes the photo, clears Tag so
        /// PhotoSource shows the placeholder, and marks the step as needed again.
        /// </summary>
        public IAsyncCommand RemovePhotoCommand => SetCommand(() => RemovePhotoCommand, () =>
        {
            if (ItemCur.Tag != null)
            {
                ItemCur.GetTag<MediaFile>().Dispose();
                ItemCur.Tag = null;
            }
            ItemCur.IsActionNeeded = true;
            UpdateProperties();
        });
        /// <summary>
        /// The patient signature box runs first, and its callback does the rest. If the plan also
        /// needs a practice signature, a second box opens. Cancelling that box shows a warning and
        /// returns before anything is stored, so the step stays needed.
        /// </summary>
        public IAsyncCommand<TreatmentPlanX> SignTreatmentPlan => SetCommandReentranceBlockAsync<TreatmentPlanX>(() => SignTreatmentPlan, async (treatPlan) =>
                {
                    await ViewManager.ShowSignatureBox(async signaturePatient =>
                    {
                        string signaturePractice = "";
                        if (treatPlan.HasPracticeSig)
                        {
                            if (await ViewManager.ShowSignatureBox(async sigPractice => signaturePractice = sigPractice, "Practice Signature...") == false)
                            {
                                Injection.Resolve<IToast>().ShowToastWarning("Practice signature required.", ToastLength.Short);
                                return;
                            }
                        }
                        // Without a required practice signature, SignaturePractice becomes an
                        // empty string and the practice log entry is still written.
                        treatPlan.SignaturePractice = signaturePractice;
                        await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.eSignIn_SignPracSubmitted, EServiceLogEnumX.eServiceType.EClipboard, EServiceLogEnumX.FKeyType.Undefined, PersistentProperties.GetClinicNumCur(), _parentVM.Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");
                        treatPlan.SignaturePatient = signaturePatient;
                        await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.eSignIn_SignPatSubmitted, EServiceLogEnumX.eServiceType.EClipboard, EServiceLogEnumX.FKeyType.Undefined, PersistentProperties.GetClinicNumCur(), _parentVM.Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");
                        ItemCur.IsActionNeeded = false;
                        Injection.Resolve<IToast>().ShowToastSuccess("Treatment Plan Signed.", ToastLength.Short);
                        // Signing also advances, which validates the page and moves to the next
                        // item or pops on the last one.
                        await NextActionItem();

                    }, "Patient Signature...");
                });
        /// <summary>
        /// Stores the patient signature, marks the step done, shows a toast, logs, then advances as
        /// the treatment plan flow does.
        /// </summary>
        public IAsyncCommand<PaymentPlanX> SignPaymentPlan => SetCommandReentranceBlockAsync<PaymentPlanX>(() => SignPaymentPlan, async (paymentPlan) =>
                {
                    await ViewManager.ShowSignatureBox(async signaturePatient =>
                    {
                        paymentPlan.SignaturePat = signaturePatient;
                        ItemCur.IsActionNeeded = false;
                        Injection.Resolve<IToast>().ShowToastSuccess("Successfully signed Payment Plan.", ToastLength.Short);
                        await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(EServiceLogEnumX.eServiceAction.eSignIn_SignPayPlanSubmitted, EServiceLogEnumX.eServiceType.EClipboard, EServiceLogEnumX.FKeyType.Undefined, PersistentProperties.GetClinicNumCur(), _parentVM.Checkin.Patient.PatNum, 0, PersistentProperties.LogSessionGuid, "");
                        await NextActionItem();
                    }, "Patient Signature...");
                });
        /// <summary>
        /// Runs only after the user confirms. A Tag that cannot be cast to SheetX pops the page and
        /// shows an error toast. A successful delete pops this page and then finds the exam sheet
        /// list to remove the sheet from.
        /// </summary>
        public IAsyncCommand<ActionItem> DeleteSheetCommand => SetCommandReentranceBlockAsync<ActionItem>(() => DeleteSheetCommand, async (actionItem) =>
                {
                    bool okToDelete = await DisplayAlert("Attention", "Are you sure you want to delete this exam sheet?", "OK", "Cancel");
                    if (okToDelete == false)
                    {
                        return;
                    }
                    SheetX examSheet;
                    try
                    {
                        examSheet = (SheetX)actionItem.Tag;
                    }
                    catch
                    {
                        await NavigationManager.Inst.PopAsync();
                        Injection.Resolve<IToast>().ShowToastError("Failed to save the Exam Sheet.", ToastLength.Long);
                        return;
                    }

                    // RunWebMethod returns whether the call succeeded. A connection error, a
                    // message-bearing error and any other exception each get their own alert.
                    var successfulRequest = await ConnectionManager.Inst.RunWebMethod(async () =>
                      {
                          await Injection.Resolve<IExamSheet>().DeleteOneSheet(examSheet.SheetNum);
                      },
                    async webEx =>
                    {
                        await DisplayAlert("Error", "A connection error occurred while deleting the exam sheet. Make sure your device is connected to the Internet.", "OK");
                    },
                    async xamEx =>
                    {
                        await DisplayAlert("Error", xamEx.Message, "OK");
                    },
                    async ex =>
                    {
                        await DisplayAlert("Error", "An unknown error occurred while deleting the exam sheet.", "OK");
                    }
                    );

                    if (!successfulRequest)
                    {
                        return;
                    }
                    await NavigationManager.Inst.PopAsync();
                    // If the exam sheet list is not the open view after the first pop, one more
                    // page is popped and the lookup is repeated before the list view model is
                    // used.
                    if (!ViewManager.ExamSheetVC.IsOpen(out _, out var examSheetListVM))
                    {
                        await NavigationManager.Inst.PopAsync();
                        ViewManager.ExamSheetVC.IsOpen(out _, out examSheetListVM);
                    }
                    await examSheetListVM.RemoveExamSheetFromVM(examSheet);

                });

        /// <summary>
        /// Saving requires a valid form. On a failed update the snapshot is copied back and the
        /// page pops, which discards the edits. On success the sheet's PDF is fetched and stored
        /// locally, but a failed PDF fetch still counts as saved.
        /// </summary>
        public IAsyncCommand<ActionItem> SaveSheetCommand => SetCommandReentranceBlockAsync<ActionItem>(() => SaveSheetCommand, async (actionItem) =>
                {
                    if (!Validate())
                    {
                        return;
                    }
                    SheetX examSheet;
                    try
                    {
                        examSheet = (SheetX)actionItem.Tag;
                    }
                    catch
                    {
                        await NavigationManager.Inst.PopAsync();
                        Injection.Resolve<IToast>().ShowToastError("Failed to save the Exam Sheet.", ToastLength.Long);
                        return;
                    }
                    // The last argument, true, is passed through to the loading wrapper unchanged.
                    // Success is judged only by this update call.
                    var successfulRequest = await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Saving Exam Sheet...", async () =>
                    {
                        await Injection.Resolve<ICheckinStart>().UpdateSheet(examSheet.PatNum, examSheet);
                    },
                    async webEx =>
                    {
                        await DisplayAlert("Error", "A connection error occurred while trying to save the exam sheet. Make sure you rdevice is connected to the Internet.", "OK");
                    },
                    async xamEx =>
                    {
                        await DisplayAlert("Error", xamEx.Message, "OK");
                    },
                    async ex =>
                    {
                        await DisplayAlert("Error", "An unknown error has occurred while trying to save the exam sheet.", "OK");
                    },
                    true);

                    if (!successfulRequest)
                    {
                        ResetSheet(ref examSheet);
                        await NavigationManager.Inst.PopAsync();
                        return;
                    }


                    // Stays empty if the PDF call fails, and then the local save below is skipped.
                    string rawBase64 = "";
                    await ConnectionManager.Inst.RunWebMethod(async () =>
                    {
                        rawBase64 = await Injection.Resolve<ICheckinStart>().GetPdfForSheet(examSheet.SheetNum);
                    },
                        async webEx =>
                        {
                            await DisplayAlert("Error", "A connection error occurred while getting the PDF for the patient's exam sheets. Make sure your device is connected to the Internet.", "OK");
                        },
                        async xamEx =>
                        {
                            await DisplayAlert("Error", xamEx.Message, "OK");
                        },
                        async ex =>
                        {
                            await DisplayAlert("Error", "An unknown error occurred while getting the PDF for the patient's exam sheets.", "OK");
                        }
                    );
                    if (!rawBase64.IsNullOrEmpty())
                    {
                        // The PDF arrives as Base64. It is decoded, written under the exam sheets
                        // directory using the sheet's description, and the returned file name is
                        // kept on the sheet as LocalPath.
                        var fileNameCreated = await StorageManager.TrySavePdfAsync(examSheet.Description, Convert.FromBase64String(rawBase64), DirectoryType.ExamSheets);
                        examSheet.LocalPath = fileNameCreated;
                    }
                    // Set before popping so that OnPagePopped, when run by this pop, treats the
                    // sheet as saved and does not restore the snapshot.
                    _didSave = true;
                    await NavigationManager.Inst.PopAsync();
                    Injection.Resolve<IToast>().ShowToastSuccess("Successfully saved the Exam Sheet.", ToastLength.Long);
                });

        /// <summary>
        /// Returns true only when it moved to another item. It returns false when validation fails,
        /// and also on the last item after popping the page; in sheet-only mode that is always the
        /// case.
        /// </summary>
        private async Task<bool> NextActionItem()
        {
            if (!Validate()) { return false; }
            if (IsSheetPage)
            {
                // A sheet step is marked done only after the form has passed Validate above.
                ItemCur.IsActionNeeded = false;
            }
            if (IsLastItem)
            {
                await NavigationManager.Inst.PopAsync();
                return false;
            }
            await ShowLoadingPage("Loading...");
            // Takes the item one index after the current one. IsLastItem was checked above, so
            // this index exists.
            ActionItem actionItemNext = _parentVM.ListActionItems[_parentVM.ListActionItems.IndexOf(ItemCur) + 1];
            SetPageForAction(actionItemNext);
            if (actionItemNext.ActionType == CheckinActionType.Payment)
            {
                // As in Previous, a payment step is marked done as soon as its page is pushed, not
                // when the payment ends.
                await NavigationManager.Inst.PushAsync(new Pages.Common.PatientPaymentPage(actionItemNext.GetTag<PatientX>().PatNum), isBlocking: false);
                actionItemNext.IsActionNeeded = false;
            }
            await HideLoadingPage();
            return true;

        }

        /// <summary>
        /// Used after changes inside ItemCur, such as a new Tag or IsActionNeeded, that leave the
        /// reference itself unchanged.
        /// </summary>
        public void UpdateProperties() => RaisePropertyChanged<ActionItem>(() => ItemCur);

        /// <summary>
        /// ItemCur is assigned first because IsSheetPage reads it. Validation is cleared so errors
        /// from the previous item do not carry over. Field wrappers are rebuilt only for sheet
        /// items, and subscribers are notified last.
        /// </summary>
        private void SetPageForAction(ActionItem itemCur)
        {
            ItemCur = itemCur;
            ClearValidation();
            if (IsSheetPage)
            {
                ListSheetFieldBindables = itemCur.GetTag<SheetX>().ListSheetFields.Select(x => GetBindableFromSheetField(x)).ToList();
            }
            OnSheetSet?.Invoke();
        }

        /// <summary>
        /// The first matching type wins, and unknown field types get the plain base wrapper. A
        /// standalone radio button reuses the checkbox wrapper, so it stores "X" or "". Only text
        /// boxes receive the parent view model, which lets name and birthdate edits reach the
        /// checklist.
        /// </summary>
        private SheetFieldBindable GetBindableFromSheetField(SheetFieldAbs sheetField)
        {
            if (sheetField is SheetFieldRadioButtonGroup radioGroup)
            {
                return new RadioGroupBindable(radioGroup);
            }
            if (sheetField is SheetFieldRadioButton radioButton)
            {
                return new CheckBoxBindable(radioButton);
            }
            if (sheetField is SheetFieldCheckBoxGroup checkBoxGroup)
            {
                return new CheckBoxGroupBindable(checkBoxGroup);
            }
            if (sheetField is SheetFieldCheckBox checkBox)
            {
                return new CheckBoxBindable(checkBox);
            }
            if (sheetField is SheetFieldTextBox textBox)
            {
                return new TextBoxBindable(textBox, _parentVM);
            }
            if (sheetField is SheetFieldTextArea textArea)
            {
                return new TextAreaBindable(textArea);
            }
            if (sheetField is SheetFieldComboBox comboBox)
            {
                return new ComboBoxBindable(comboBox);
            }
            if (sheetField is SheetFieldSignatureBox signatureBox)
            {
                return new SignatureBindable(signatureBox);
            }
            if (sheetField is SheetFieldMedInputGroup medInputGroup)
            {
                return new MedInputGroupBindable(medInputGroup);
            }
            return new SheetFieldBindable(sheetField);
        }

        /// <summary>
        /// Copies the snapshot's values into the given sheet object. The ref argument itself is
        /// never reassigned.
        /// </summary>
        private void ResetSheet(ref SheetX sheetToReset)
        {
            _oldSheet.CopyTo(sheetToReset);
        }

        /// <summary>
        /// Base wrapper holding the sheet field. Subclasses read and write SheetField.OutputValue
        /// directly, so UI edits change the sheet object that is saved or restored.
        /// </summary>
        public class SheetFieldBindable : ExtendedBindableObject
        {
            public SheetFieldAbs SheetField { get; set; }
            public SheetFieldBindable(SheetFieldAbs sheetField)
            {
                SheetField = sheetField;
            }

        }
        public class RadioButtonBindable : SheetFieldBindable
        {
            public RadioButtonBindable(SheetFieldRadioButton sheetField) : base(sheetField)
            {

            }

            /// <summary>
            /// Each conversion builds a new control that starts selected when OutputValue is "X".
            /// Its handler writes "X" or "" back on every property change, so RadioGroupBindable
            /// caches the controls to avoid building duplicates.
            /// </summary>
            public static implicit operator Shared.Controls.RadioGroupSheet.OdRadioButton(RadioButtonBindable radioButtonVM)
            {
                var sheetFieldRadio = (SheetFieldRadioButton)radioButtonVM.SheetField;
                var rdoButton = new Shared.Controls.RadioGroupSheet.OdRadioButton()
                {
                    Name = sheetFieldRadio.RadioButtonName,
                    IsSelected = sheetFieldRadio.OutputValue == "X",
                };
                rdoButton.PropertyChanged += (sender, e) =>
                {
                    Shared.Controls.RadioGroupSheet.OdRadioButton rdoButtonSender = (Shared.Controls.RadioGroupSheet.OdRadioButton)sender;
                    sheetFieldRadio.OutputValue = rdoButtonSender.IsSelected ? "X" : "";
                };
                return rdoButton;
            }
        }
        public class CheckBoxBindable : SheetFieldBindable
        {
            public bool IsChecked
            {
                // Only an exact "X" counts as checked. The setter writes "X" or "", so any other
                // stored text becomes "" after the first write.
                get { return SheetField.OutputValue == "X"; }
                set
                {
                    SheetField.OutputValue = value ? "X" : "";
                    RaisePropertyChanged<bool>(() => IsChecked);
                }

            }
            public CheckBoxBindable(SheetFieldCheckBox sheetField) : base(sheetField)
            {

            }
            public CheckBoxBindable(SheetFieldRadioButton sheetField) : base(sheetField)
            {

            }
        }
        public class TextBoxBindable : SheetFieldBindable
        {
            private CheckinChecklistVM _parentChecklistVM;
            public bool CanUserEdit
            {
                // Name, birthdate and tooth number fields are read-only in the UI. Names and
                // birthdate are changed through the parent checklist instead.
                get { var tp = (SheetFieldTextBox)SheetField; return !tp.IsFirstName && !tp.IsLastName && !tp.IsBirthdateField && !tp.IsToothNumField; }
            }
            public DateTime SelectedDate
            {
                get
                {
                    // A birthdate field stores its date as a tick count. Any other field, or text
                    // that is empty or not a number, shows the current date.
                    if (((SheetFieldTextBox)SheetField).IsBirthdateField && !String.IsNullOrEmpty(SheetField.OutputValue) && Int64.TryParse(SheetField.OutputValue, out var birthDateTicks))
                    {
                        return new DateTime(birthDateTicks);
                    }
                    return DateTime.Now;
                }
                set
                {
                    // The setter never writes OutputValue. It only forwards a birthdate to the
                    // parent, so with no parent the picked value is dropped while the change is
                    // still raised.
                    if (((SheetFieldTextBox)SheetField).IsBirthdateField)
                    {
                        _parentChecklistVM?.SetBirthdate(value);
                    }
                    RaisePropertyChanged<DateTime>(() => SelectedDate);
                }
            }
            public String EnteredText
            {
                get
                {
                    return SheetField.OutputValue;
                }
                set
                {
                    // OutputValue is written first. First and last names are then mirrored to the
                    // parent checklist, when there is one.
                    SheetField.OutputValue = value;
                    var sheetField = (SheetFieldTextBox)SheetField;
                    if (sheetField.IsFirstName)
                    {
                        _parentChecklistVM?.SetFName(value);
                    }
                    else if (sheetField.IsLastName)
                    {
                        _parentChecklistVM?.SetLName(value);
                    }
                    RaisePropertyChanged<String>(() => EnteredText);
                }
            }
            public TextBoxBindable(SheetFieldTextBox sheetField, CheckinChecklistVM parent = null) : base(sheetField)
            {
                _parentChecklistVM = parent;

            }
        }
        public class TextAreaBindable : SheetFieldBindable
        {
            public TextAreaBindable(SheetFieldTextArea sheetField) : base(sheetField)
            {

            }
        }

        public class ComboBoxBindable : SheetFieldBindable
        {
            public string SelectedComboItem
            {
                get
                {
                    // OutputValue has the form "selected;opt1|opt2". For "No;Yes|No" the getter
                    // returns "No", the text before the first ';'.
                    if (SheetField.OutputValue.IsNullOrEmpty()) //No, this should never happen, comboBox will have an initial outputValue
                    {
                        return "";
                    }
                    return SheetField.OutputValue.Substring(0, SheetField.OutputValue.IndexOf(';'));

                }
                set
                {
                    // Rebuilds OutputValue from the options: value "No" with options Yes and No
                    // gives "No;Yes|No|", which trims to "No;Yes|No".
                    var comboOptions = ListOptions;
                    SheetField.OutputValue = value + ";";
                    foreach (var option in comboOptions)
                    {
                        SheetField.OutputValue += option + "|";
                    }
                    SheetField.OutputValue = SheetField.OutputValue.TrimEnd('|');
                }
            }
            public List<string> ListOptions
            {
                get
                {
                    // The options are the part of FieldValue after its first ';', split on '|'.
                    // FieldValue must contain a ';' for index 1 to exist.
                    return SheetField.FieldValue.Split(';')[1].Split('|').ToList();
                }
            }

            public ComboBoxBindable(SheetFieldComboBox sheetField) : base(sheetField)
            {
                // An empty OutputValue is rewritten through the setter as ";" plus the options, so
                // with FieldValue "x;A|B" it becomes ";A|B". A value with no ';' is taken whole
                // and normalized, so "B" becomes "B;A|B".
                if (sheetField.OutputValue.IsNullOrEmpty())
                {
                    SelectedComboItem = "";
                    return;
                }
                var indexSemicolon = SheetField.OutputValue.IndexOf(';');
                var lengthTemp = indexSemicolon < 0 ? SheetField.OutputValue.Length : indexSemicolon;
                SelectedComboItem = SheetField.OutputValue.Substring(0, lengthTemp);
            }
        }
        public class SignatureBindable : SheetFieldBindable
        {
            /// <summary>
            /// Every read parses OutputValue into a fresh sequence of points, and every write
            /// serializes the points back into it.
            /// </summary>
            public IEnumerable<Point> Points
            {
                get { return SignatureHelper.StringToPoints(SheetField.OutputValue); }
                set { SheetField.OutputValue = SignatureHelper.PointsToString(value); }
            }
            public SignatureBindable(SheetFieldSignatureBox sheetField) : base(sheetField)
            {

            }
        }
        public class RadioGroupBindable : SheetFieldBindable
        {
            /// <summary>
            /// One wrapper is created per radio button field, in the field's own order.
            /// </summary>
            public List<RadioButtonBindable> ListRadioButtonVMs { get; set; } = new List<RadioButtonBindable>();
            private List<Shared.Controls.RadioGroupSheet.OdRadioButton> _listRadioButtons = null;
            public List<Shared.Controls.RadioGroupSheet.OdRadioButton> ListRadioButtons
            {
                get
                {
                    // The controls are built once, on first read. Later reads return the same
                    // instances, and VMs added after that read are not converted.
                    if (_listRadioButtons is null)
                    {
                        _listRadioButtons = ListRadioButtonVMs.Select(x => (Shared.Controls.RadioGroupSheet.OdRadioButton)(x)).ToList();
                    }
                    return _listRadioButtons;
                }
            }
            public string Header => SheetField.UiLabel;

            public RadioGroupBindable(SheetFieldRadioButtonGroup sheetField) : base(sheetField)
            {
                sheetField.ListRadioButtons.ForEach(x => ListRadioButtonVMs.Add(new RadioButtonBindable(x)));
            }
        }
        public class CheckBoxGroupBindable : SheetFieldBindable
        {
            public List<CheckBoxBindable> ListCheckBoxVMs { get; set; } = new List<CheckBoxBindable>();

            public CheckBoxGroupBindable(SheetFieldCheckBoxGroup sheetField) : base(sheetField)
            {
                sheetField.ListCheckBoxes.ForEach(x => ListCheckBoxVMs.Add(new CheckBoxBindable(x)));
            }

        }
        /// <summary>
        /// Holds one row per medication text box, each paired with its status checkbox. Rows with
        /// empty text are hidden slots, and adding a medication fills the first free slot.
        /// </summary>
        public class MedInputGroupBindable : SheetFieldBindable
        {
            public List<MedInputRowItem> ListRowItems { get; set; } = new List<MedInputRowItem>();

            /// <summary>
            /// Visibility is recomputed from row text on every read. Refresh must be called after
            /// text changes so the bound lists update.
            /// </summary>
            public List<MedInputRowItem> ListVisibleRowItems => ListRowItems.FindAll(x => string.IsNullOrEmpty(x.InputMedTextBox.EnteredText) == false);

            public bool HasNewMeds => ListVisibleNewItems.Count > 0;
            public bool HasExistingMeds => ListVisibleExistingItems.Count > 0;

            /// <summary>
            /// Adding is possible only while at least one row has empty text.
            /// </summary>
            public bool CanAddMed => ListRowItems.Any(x => string.IsNullOrEmpty(x.InputMedTextBox.EnteredText));

            public List<MedInputRowItem> ListVisibleNewItems => ListVisibleRowItems.FindAll(x => x.IsNew);
            public List<MedInputRowItem> ListVisibleExistingItems => ListVisibleRowItems.FindAll(x => x.IsNew == false);

            public MedInputGroupBindable(SheetFieldMedInputGroup sheetField) : base(sheetField)
            {
                foreach (var inputMed in sheetField.ListMedications)
                {
                    // Pairs each medication box with the status box whose name swaps "inputMed"
                    // for "checkMed", so "inputMed3" pairs with "checkMed3". The result is null
                    // when no such box exists.
                    var checkMedSheetField = sheetField.ListMedStatus.FirstOrDefault(y => inputMed.FieldName.Replace("inputMed", "checkMed") == y.FieldName);
                    ListRowItems.Add(new MedInputRowItem(inputMed, checkMedSheetField, this));
                }
            }

            /// <summary>
            /// Blank or whitespace-only input adds nothing. CanAddMed is checked before prompting,
            /// so a free row exists when the name is stored.
            /// </summary>
            public IAsyncCommand AddNewMedCommand => SetCommandReentranceBlockAsync(() => AddNewMedCommand, async () =>
            {
                if (!CanAddMed) { return; }
                string newMedName = await NavigationManager.Inst.ShowInputBox("Enter Medication Name");
                if (string.IsNullOrWhiteSpace(newMedName)) { return; }
                var emptyRowItem = ListRowItems.FirstOrDefault(x => string.IsNullOrEmpty(x.InputMedTextBox.EnteredText));
                emptyRowItem.InputMedTextBox.EnteredText = newMedName;
                Refresh();
            });
            /// <summary>
            /// Raises change for the derived lists and flags, none of which hold state of their
            /// own.
            /// </summary>
            public void Refresh()
            {
                OnPropertyChanged(nameof(HasNewMeds));
                OnPropertyChanged(nameof(CanAddMed));
                OnPropertyChanged(nameof(ListVisibleRowItems));
                OnPropertyChanged(nameof(ListVisibleNewItems));
                OnPropertyChanged(nameof(ListVisibleExistingItems));
            }
        }
        public class MedInputRowItem : ExtendedBindableObject
        {
            public MedInputCheckBoxBindable CheckMedStatus { get; set; }
            public MedInputTextBoxBindable InputMedTextBox { get; set; }
            public bool IsNew { get; set; }
            public MedInputGroupBindable Parent;
            public MedInputRowItem(SheetFieldTextBox sheetFieldInputMed, SheetFieldCheckBox sheetFieldCheckMed, MedInputGroupBindable parent)
            {
                // A row is new when its text field had no preset FieldValue, meaning it started as
                // an empty slot.
                IsNew = sheetFieldInputMed.FieldValue.IsNullOrEmpty();
                Parent = parent;
                if (sheetFieldCheckMed != null) { CheckMedStatus = new MedInputCheckBoxBindable(sheetFieldCheckMed, true); }
                else
                {
                    // Without a matching status field, the row gets a hidden checkbox over a new
                    // SheetFieldCheckBox that is not part of the sheet.
                    CheckMedStatus = new MedInputCheckBoxBindable(new SheetFieldCheckBox(), false);
                }
                InputMedTextBox = new MedInputTextBoxBindable(sheetFieldInputMed);

            }
            public IAsyncCommand RemoveCommand => SetCommand(() => RemoveCommand, () =>
            {
                InputMedTextBox.EnteredText = ""; //Instead of really short-circuiting, it saves so much headache to remove this from whatever list it is in,
                // and just clear out the text, because the sheet doesn't do anything if the textbox is empty

                Parent.Refresh();
            });
            /// <summary>
            /// Opens the input box with the current name filled in. A blank result leaves the name
            /// unchanged.
            /// </summary>
            public IAsyncCommand RenameMedication => SetCommandReentranceBlockAsync(() => RenameMedication, async () =>
            {
                string newMedName = await NavigationManager.Inst.ShowInputBox("Enter Medication Name", defaultInputText: InputMedTextBox.EnteredText);
                if (string.IsNullOrWhiteSpace(newMedName)) { return; }
                InputMedTextBox.EnteredText = newMedName;
                Parent.Refresh();
            });
        }
        public class MedInputCheckBoxBindable : CheckBoxBindable
        {
            public bool IsVisible { get; set; }
            /// <summary>
            /// Alias for IsChecked, so a marked box stores "X" in the status field.
            /// </summary>
            public bool IsMarkedNoLongerTaking { get => IsChecked; set => IsChecked = value; }
            public MedInputCheckBoxBindable(SheetFieldCheckBox sheetField, bool isCheckVisible) : base(sheetField)
            {
                IsVisible = isCheckVisible;
                // Re-assigns the current state, which writes the stored value back as "X" or "".
                IsMarkedNoLongerTaking = sheetField.OutputValue == "X";
            }

        }
        public class MedInputTextBoxBindable : TextBoxBindable
        {
            public MedInputTextBoxBindable(SheetFieldTextBox sheetField) : base(sheetField)
            {
                var tempRd = new PritaViaResourceDictionary();
                if (sheetField.OutputValue.IsNullOrEmpty())
                {
                    // Normalizes an empty or null OutputValue to "". No parent is passed to the
                    // base, so medication names are never mirrored to the checklist.
                    EnteredText = "";
                }
                else
                {
                    EnteredText = sheetField.OutputValue;
                }
            }
        }
    }
}
