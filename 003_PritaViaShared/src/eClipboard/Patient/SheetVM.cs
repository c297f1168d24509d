/*
 * Drives one step of a patient check-in checklist, or edits a single exam sheet on its own. In
 * checklist mode it walks the parent's ListActionItems one item at a time through
 * SetPageForAction. Each item is a sheet, photo capture, treatment plan, payment plan or payment,
 * and its kind is chosen by ItemCur.ActionType. In standalone mode there is no parent, and
 * _oldSheet is a snapshot that restores the sheet when the page closes without a successful save.
 * Sheet fields are wrapped in nested bindable adapters that read and write each field's
 * OutputValue directly, so edits land in the sheet object itself and not in a copy held by the
 * view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.Controls.RadioGroupSheet;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Common;
using RenneRen;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using static RenneRen.EServiceLogEnumX;

namespace PritaVia.Shared.eClipboard.Patient
{
    /// <summary>
    /// One instance either follows the parent checklist (parent constructor) or edits one sheet
    /// with a rollback snapshot (sheet constructor); which constructor was used decides how
    /// navigation and closing behave.
    /// </summary>
    [XamPage(false)]
    public class SheetVM : ViewModelBase
    {
        /// <summary>
        /// Null in standalone mode; the Previous, Next and signing commands read _parentVM.Checkin
        /// and _parentVM.ListActionItems without a null check, so they depend on a parent being
        /// set.
        /// </summary>
        readonly CheckinChecklistVM _parentVM;
        /// <summary>
        /// Set only by the standalone constructor; OnPagePopped and a failed save copy it back over
        /// the edited sheet.
        /// </summary>
        readonly SheetX _oldSheet;
        /// <summary>
        /// Becomes true only at the end of a fully completed SaveSheetCommand; OnPagePopped reads
        /// it to decide whether to roll the sheet back.
        /// </summary>
        bool _didSave = false;

        /// <summary>
        /// The attribute lists the computed properties below that all read ItemCur;
        /// UpdateProperties raises ItemCur's change when the item's contents change in place.
        /// </summary>
        [ODBindableProperty(
            nameof(Header),
            nameof(ProgressText),
            nameof(IsFirstItem),
            nameof(IsLastItem),
            nameof(PhotoSource),
            nameof(IsSheetPage),
            nameof(IsPhotoValid),
            nameof(SelectedItemTP),
            nameof(SelectedItemPP))]
        public ActionItem ItemCur { get { return GetBindableProperty(() => ItemCur); } set { SetBindableProperty(() => ItemCur, value); } }

        /// <summary>
        /// The "as" cast gives null when the tag holds some other type, and the ActionType check
        /// gives null for every non-plan item.
        /// </summary>
        public TreatmentPlanX SelectedItemTP => ItemCur.ActionType == CheckinActionType.TreatmentPlan ? ItemCur.Tag as TreatmentPlanX : null;
        public PaymentPlanX SelectedItemPP => ItemCur.ActionType == CheckinActionType.PaymentPlan ? ItemCur.Tag as PaymentPlanX : null;

        /// <summary>
        /// Starts as an empty list and is rebuilt only when SetPageForAction lands on a sheet item;
        /// other item types keep the previous list.
        /// </summary>
        public List<SheetFieldBindable> ListSheetFieldBindables
        {
            get => GetBindableProperty(() => ListSheetFieldBindables, new List<SheetFieldBindable>());
            set => SetBindableProperty(() => ListSheetFieldBindables, value);
        }

        /// <summary>
        /// True only when the standalone sheet constructor was used.
        /// </summary>
        public bool IsSheetOnly { get => GetBindableProperty(() => IsSheetOnly, false); set => SetBindableProperty(() => IsSheetOnly, value); }
        /// <summary>
        /// Called at the end of every SetPageForAction. The constructors make that call before any
        /// caller can subscribe, so subscribers are told only about later moves between items.
        /// </summary>
        public Action OnSheetSet;

        #region Properties (Bindable)
        /// <summary>
        /// Index is zero-based, so the third of five items gives "3/5". With no parent both lifted
        /// values are null and format as empty, which gives "/".
        /// </summary>
        public string ProgressText => string.Format("{0}/{1}", _parentVM?.ListActionItems.IndexOf(ItemCur) + 1, _parentVM?.ListActionItems.Count);

        /// <summary>
        /// Without a parent the lifted comparison null == 0 is false.
        /// </summary>
        public bool IsFirstItem => _parentVM?.ListActionItems.IndexOf(ItemCur) == 0;

        /// <summary>
        /// Without a parent both sides are null, and a lifted null == null is true. A standalone
        /// sheet is therefore always the last item, and NextActionItem closes the page instead of
        /// advancing.
        /// </summary>
        public bool IsLastItem => _parentVM?.ListActionItems.IndexOf(ItemCur) == _parentVM?.ListActionItems.Count - 1;

        /// <summary>
        /// A photo counts as valid once the item no longer needs action, which TakePhotoCommand
        /// sets and RemovePhotoCommand clears.
        /// </summary>
        public bool IsPhotoValid => !ItemCur.IsActionNeeded;

        public bool IsSheetPage => ItemCur.ActionType == CheckinActionType.Sheet;

        /// <summary>
        /// Shows the captured photo for image-capture items, otherwise a placeholder image embedded
        /// in the assembly that defines ViewModelBase.
        /// </summary>
        public ImageSource PhotoSource
        {
            get
            {
                if (ItemCur.ActionType == CheckinActionType.ImageCapture && ItemCur.Tag != null && ItemCur.Tag is MediaFile)
                {
                    // The stream factory calls GetStream each time the image source loads, so the
                    // MediaFile has to stay undisposed while this source is shown.
                    return ImageSource.FromStream(() => ItemCur.GetTag<MediaFile>().GetStream());
                }
                else
                {
                    return ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png",
                                                    Assembly.GetAssembly(typeof(ViewModelBase)));
                }
            }
        }
        #endregion Properties (Bindable)

        /// <summary>
        /// Leaves ItemCur, _parentVM and _oldSheet unset.
        /// </summary>
        public SheetVM()
        {

        }

        /// <summary>
        /// Checklist mode: starts on the given item, and Previous and Next then move through the
        /// parent's list.
        /// </summary>
        public SheetVM(CheckinChecklistVM parentVM, ActionItem itemCur)
        {
            _parentVM = parentVM;
            SetPageForAction(itemCur);
        }

        /// <summary>
        /// Standalone mode for one exam sheet. The parent stays null and _oldSheet keeps the
        /// rollback state.
        /// </summary>
        public SheetVM(ActionItem itemCur, SheetX oldSheet)
        {
            _parentVM = null;
            _oldSheet = oldSheet;
            IsSheetOnly = true;
            SetPageForAction(itemCur);
        }

        /// <summary>
        /// Runs when this page leaves the navigation stack. It records the sheet's validity in
        /// IsActionNeeded, detaches from the parent, restores unsaved standalone edits and
        /// re-enables gestures.
        /// </summary>
        public override async Task OnPagePopped()
        {
            if (IsSheetPage)
            {
                // Leaving a sheet page without pressing Next still updates the checklist flag from
                // the current validation result.
                ItemCur.IsActionNeeded = !Validate();
            }

            if (_parentVM != null)
            {
                // Clears the parent's link to this view model so the parent no longer refers to a
                // closed page.
                _parentVM.SheetVM = null;
            }

            // An unsaved standalone sheet is rolled back. After a successful save _didSave is true
            // and the edits are kept.
            if (_oldSheet != null && !_didSave)
            {
                // In standalone mode the item's tag is expected to hold the SheetX being edited.
                SheetX examSheet = (SheetX)ItemCur.Tag;
                ResetSheet(ref examSheet);
            }

            // In the Check_In app the swipe gesture is left as it is; in other apps it is switched
            // back on.
            if(PersistentProperties.AppCur != AlvoNorTarget.Check_In)
            {
                NavigationManager.Inst.SetIsGestureEnabled(true);
            }
        }

        #region ICommand Declarations
        /// <summary>
        /// Steps back one item. Does nothing on the first item, and otherwise shows a loading
        /// overlay for the whole move.
        /// </summary>
        public IAsyncCommand PreviousCommand => SetCommandReentranceBlockAsync(() => PreviousCommand, async () =>
        {
            if (IsFirstItem) { return; }

            await ShowLoadingPage("Loading...");
            await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
                eServiceAction.ClickedPreviousButton_10365,
                eServiceType.CheckinChecklist_40023,
                clinicNum: PersistentProperties.GetClinicNumCur(),
                patNum: _parentVM.Checkin.Patient.PatNum,
                refNum: 0,
                uniqueSessionGuid: PersistentProperties.LogSessionGuid);

            // With ItemCur at index 3 this selects index 2; IsFirstItem has already ruled out
            // index 0.
            ActionItem previous = _parentVM.ListActionItems[_parentVM.ListActionItems.IndexOf(ItemCur) - 1];
            SetPageForAction(previous);
            // A payment item has no view of its own here; the payment page is pushed on top and
            // the item is marked done as soon as that page opens.
            if (previous.ActionType == CheckinActionType.Payment)
            {
                await NavigationManager.Inst.PushAsync(new PatientPaymentPage(previous.GetTag<PatientX>().PatNum), false);
                previous.IsActionNeeded = false;
            }

            await HideLoadingPage();
        });

        /// <summary>
        /// Logs the click, then leaves validation, the end-of-list pop and the move itself to
        /// NextActionItem.
        /// </summary>
        public IAsyncCommand NextCommand => SetCommandReentranceBlockAsync(() => NextCommand, async () =>
        {
            await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
                eServiceAction.ClickedNextButton_10364,
                eServiceType.CheckinChecklist_40023,
                clinicNum: PersistentProperties.GetClinicNumCur(),
                patNum: _parentVM.Checkin.Patient.PatNum,
                refNum: 0,
                uniqueSessionGuid: PersistentProperties.LogSessionGuid);
            await NextActionItem();
        });

        /// <summary>
        /// Captures a photo with the front camera at compression quality 90 and small size, and
        /// stores it as the current item's tag.
        /// </summary>
        public IAsyncCommand TakePhotoCommand => SetCommandReentranceBlockAsync(() => TakePhotoCommand, async () =>
        {
            // Stops without any prompt to take a photo when camera permission is not granted.
            if (!await PermissionIsGranted<Permissions.Camera>(true, true)) { return; }
            StoreCameraMediaOptions options = new StoreCameraMediaOptions
            {
                DefaultCamera = CameraDevice.Front,
                CompressionQuality = 90,
                PhotoSize = PhotoSize.Small
            };

            MediaFile photo = null;

            // On a media permission error the user is told to change settings; photo stays null
            // and the item is left unchanged.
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
                // The previous photo is disposed before it is replaced; GetTag<MediaFile> assumes
                // a non-null tag here is a MediaFile.
                if (ItemCur.Tag != null)
                {
                    ItemCur.GetTag<MediaFile>().Dispose();
                    ItemCur.Tag = null;
                }
                ItemCur.Tag = photo;
                ItemCur.IsActionNeeded = false;

                // The tag changed in place, so ItemCur is raised again to refresh PhotoSource and
                // IsPhotoValid.
                UpdateProperties();
            }
        });

        /// <summary>
        /// Disposes and clears any photo and marks the item as needing action again.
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
        /// Collects the patient signature first. Inside that callback it asks for a practice
        /// signature when the plan needs one, then stores both signatures, logs, marks the item
        /// done and advances.
        /// </summary>
        public IAsyncCommand<TreatmentPlanX> SignTreatmentPlan => SetCommandReentranceBlockAsync(() => SignTreatmentPlan, async (TreatmentPlanX treatPlan) =>
        {
            await ViewManager.ShowSignatureBox(async (signaturePatient) =>
            {
                // Stays empty when the plan has no practice signature, so SignaturePractice is set
                // to "" in that case.
                string signaturePractice = "";
                // A false result from the practice signature box aborts the whole signing: neither
                // signature is stored and the item still needs action.
                if (treatPlan.HasPracticeSig && !await ViewManager.ShowSignatureBox(async (sigPractice) => 
                {
                    signaturePractice = sigPractice;
                }, "Practice Signature..."))
                {
                    Injection.Resolve<IToast>().ShowToastWarning("Practice signature required.", ToastLength.Long);
                    return;
                }
                treatPlan.SignaturePractice = signaturePractice;
                
                await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
                    eServiceAction.ClickedPresignedSigPracticeFormApp_10386,
                    eServiceType.CheckinChecklist_40023,
                    clinicNum: PersistentProperties.GetClinicNumCur(),
                    patNum: _parentVM.Checkin.Patient.PatNum,
                    refNum: 0,
                    uniqueSessionGuid: PersistentProperties.LogSessionGuid);

                // The patient signature is assigned only after the practice step has passed, so a
                // cancelled practice signature leaves the plan untouched.
                treatPlan.SignaturePatient = signaturePatient;
                
                await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
                    eServiceAction.ClickedPresignedSigPatientFormApp_10387,
                    eServiceType.CheckinChecklist_40023,
                    clinicNum: PersistentProperties.GetClinicNumCur(),
                    patNum: _parentVM.Checkin.Patient.PatNum,
                    refNum: 0,
                    uniqueSessionGuid: PersistentProperties.LogSessionGuid);

                ItemCur.IsActionNeeded = false;
                Injection.Resolve<IToast>().ShowToastSuccess("Treatment Plan Signed.", ToastLength.Long);
                // Signing also moves to the next item, using the same validation and last-item
                // handling as Next.
                await NextActionItem();
            }, "Patient Signature...");
        });

        /// <summary>
        /// Stores only the patient signature, marks the item done, logs and advances; there is no
        /// practice signature step.
        /// </summary>
        public IAsyncCommand<PaymentPlanX> SignPaymentPlan => SetCommandReentranceBlockAsync(() => SignPaymentPlan, async (PaymentPlanX paymentPlan) =>
        {
            await ViewManager.ShowSignatureBox(async (signaturePatient) =>
            {
                paymentPlan.SignaturePat = signaturePatient;
                ItemCur.IsActionNeeded = false;
                Injection.Resolve<IToast>().ShowToastSuccess("Successfully signed Payment Plan.", ToastLength.Long);
                await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(
                    eServiceAction.ClickedPaymentPlanSignatureFormApp_10390,
                    eServiceType.CheckinChecklist_40023,
                    clinicNum: PersistentProperties.GetClinicNumCur(),
                    patNum: _parentVM.Checkin.Patient.PatNum,
                    refNum: 0,
                    uniqueSessionGuid: PersistentProperties.LogSessionGuid);
                await NextActionItem();
            }, "Patient Signature...");
        });

        /// <summary>
        /// Saves an edited exam sheet to the server, then caches its PDF locally. Nothing happens
        /// while validation fails.
        /// </summary>
        public IAsyncCommand<ActionItem> SaveSheetCommand => SetCommandReentranceBlockAsync(() => SaveSheetCommand, async (ActionItem actionItem) =>
        {
            if (!Validate()) { return; }
            
            SheetX examSheet;
            // A tag that is not a SheetX makes the cast throw; the page is then closed with an
            // error toast and nothing is sent.
            try
            {
                examSheet = (SheetX)actionItem.Tag;
            }
            catch
            {
                await NavigationManager.Inst.PopAsync();
                Injection.Resolve<IToast>().ShowToastError("Failed to save the Exam Sheet.", ToastLength.Short);
                return;
            } 

            // Shows a loading overlay while the sheet is uploaded. The result is false when any of
            // the handlers below ran.
            bool updateConnects = await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Saving Exam Sheet...", async () =>
            {
                await Injection.Resolve<ICheckinStart>().UpdateSheet(examSheet.PatNum, examSheet);
            }, async webEx =>
            {
                await DisplayAlert("Error", "A connection error occurred while trying to save the exam sheet. " +
                    "Make sure you rdevice is connected to the Internet.", "OK");
            }, async xamEx =>
            {
                await DisplayAlert("Error", xamEx.Message, "OK");
            }, async ex =>
            {
                await DisplayAlert("Error", "An unknown error has occurred while trying to save the exam sheet.", "OK");
            }, true);

            // When the upload fails the local edits are replaced by _oldSheet and the page closes.
            if (!updateConnects)
            {
                ResetSheet(ref examSheet);
                await NavigationManager.Inst.PopAsync();
                return;
            }

            // Stays "" when the PDF request fails. The save still counts as done and the sheet
            // just gets no local PDF path.
            string rawBase64 = "";

            await ConnectionManager.Inst.RunWebMethod(async () =>
            {
                rawBase64 = await Injection.Resolve<ICheckinStart>().GetPdfForSheet(examSheet.SheetNum);
            }, async webEx =>
            {
                await DisplayAlert("Error", "A connection error occurred while getting the PDF for the patient's exam sheets. " +
                    "Make sure your device is connected to the Internet.", "OK");
            }, async xamEx =>
            {
                await DisplayAlert("Error", xamEx.Message, "OK");
            }, async ex =>
            {
                await DisplayAlert("Error", "An unknown error occurred while getting the PDF for the patient's exam sheets.", "OK");
            }, true);

            if(!string.IsNullOrEmpty(rawBase64))
            {
                // The PDF arrives as base64 and is decoded to bytes, then stored in the check-in
                // cache directory under the sheet's description.
                var localPath = await StorageManager.TrySavePdfAsync(examSheet.Description, Convert.FromBase64String(rawBase64), DirectoryType.CheckinCached);
                examSheet.LocalPath = localPath;
            }

            // Set before PopAsync so that OnPagePopped sees a completed save and keeps the edits.
            _didSave = true;
            await NavigationManager.Inst.PopAsync();
            Injection.Resolve<IToast>().ShowToastSuccess("Successfully saved the Exam Sheet.", ToastLength.Short);
        });

        /// <summary>
        /// Deletes an exam sheet on the server after confirmation, closes this page and removes the
        /// sheet from the exam sheet list view model.
        /// </summary>
        public IAsyncCommand<ActionItem> DeleteSheetCommand => SetCommandReentranceBlockAsync(() => DeleteSheetCommand, async actionItem =>
        {
            bool isConfirmed = await DisplayAlert("Attention", "Are you sure you want to delete this exam sheet?", "OK", "Cancel");
            if (!isConfirmed) { return; }

            SheetX examSheet;
            try
            {
                examSheet = (SheetX)actionItem.Tag;
            }
            catch
            {
                await NavigationManager.Inst.PopAsync();
                Injection.Resolve<IToast>().ShowToastError("Failed to save the Exam Sheet.", ToastLength.Short);
                return;
            }

            bool isDeleted = await ConnectionManager.Inst.RunWebMethod(async () =>
            {
                await Injection.Resolve<IExamSheet>().DeleteOneSheet(examSheet.SheetNum);
            }, async webEx =>
            {
                await DisplayAlert("Error", "A connection error occurred while deleting the exam sheet. " +
                        "Make sure your device is connected to the Internet.", "OK");
            }, async xamEx =>
            {
                await DisplayAlert("Error", xamEx.Message, "OK");
            }, async ex =>
            {
                await DisplayAlert("Error", "An unknown error occurred while deleting the exam sheet.", "OK");
            }, true);
            // On a failed delete the page stays open and the list is left as it was.
            if (!isDeleted) { return; }

            await NavigationManager.Inst.PopAsync();

            // If the exam sheet list is not the page now on top, one more page is popped and the
            // lookup is run again to get its view model.
            if (!ViewManager.ExamSheetVC.IsOpen(out Page examSheetPage, out ExamSheetListVM vmExamSheetList))
            {
                await NavigationManager.Inst.PopAsync();
                ViewManager.ExamSheetVC.IsOpen(out examSheetPage, out vmExamSheetList);
            }
            await vmExamSheetList.RemoveExamSheetFromVM(examSheet);
        });
        #endregion ICommand Declarations

        /// <summary>
        /// Returns true only when it moved to another item; false when validation fails or when the
        /// last item was reached and the page was popped.
        /// </summary>
        private async Task<bool> NextActionItem()
        {
            if (!Validate())
            {
                return false;
            }
            if (IsSheetPage)
            {
                // A sheet that passed validation is marked complete. Other item types set their
                // own flag elsewhere.
                ItemCur.IsActionNeeded = false;
            }

            if (IsLastItem)
            {
                await NavigationManager.Inst.PopAsync();
                return false;
            }

            await ShowLoadingPage("Loading...");

            // With ItemCur at index 1 this selects index 2; IsLastItem has already ruled out
            // running past the end.
            ActionItem actionItemNext = _parentVM.ListActionItems[_parentVM.ListActionItems.IndexOf(ItemCur) + 1];
            SetPageForAction(actionItemNext);

            // A payment item pushes its own page and counts as done once it is opened, as in
            // PreviousCommand.
            if (actionItemNext.ActionType == CheckinActionType.Payment)
            {
                await NavigationManager.Inst.PushAsync(new PatientPaymentPage(actionItemNext.GetTag<PatientX>().PatNum), false);
                actionItemNext.IsActionNeeded = false;
            }

            await HideLoadingPage();
            return true;
        }

        /// <summary>
        /// Used after ItemCur's contents change without the reference changing, so bindings on
        /// ItemCur and the properties derived from it read again.
        /// </summary>
        public void UpdateProperties()
        {
            RaisePropertyChanged(() => ItemCur);
        }

        /// <summary>
        /// ItemCur must be set first because IsSheetPage and the field wrappers read it. Old
        /// validation state is cleared before the new item's fields are built.
        /// </summary>
        private void SetPageForAction(ActionItem itemCur)
        {
            ItemCur = itemCur;
            ClearValidation();

            if (IsSheetPage)
            {
                // Each sheet field gets a new wrapper. The wrappers write into the SheetX's own
                // field objects, so edits persist in the sheet.
                ListSheetFieldBindables = itemCur.GetTag<SheetX>().ListSheetFields.Select(x => GetBindableFromSheetField(x)).ToList();
            }

            OnSheetSet?.Invoke();
        }

        /// <summary>
        /// Picks an adapter by the field's runtime type, testing in this order; the first match
        /// wins and any other field gets the plain base wrapper.
        /// </summary>
        private SheetFieldBindable GetBindableFromSheetField(SheetFieldAbs sheetField)
        {
            if (sheetField is SheetFieldRadioButtonGroup radioButtonGroup)
            {
                return new RadioGroupBindable(radioButtonGroup);
            }
            if (sheetField is SheetFieldRadioButton radioButton)
            {
                //Treat as a checkbox for a different UI on patient side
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
                // Only text boxes get the parent, so name and birthdate edits can be passed on to
                // the checklist.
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
            if (sheetField is SheetFieldSignatureBox signaturePad)
            {
                return new SignatureBindable(signaturePad);
            }
            if (sheetField is SheetFieldMedInputGroup customMedGroup)
            {
                return new MedInputGroupBindable(customMedGroup);
            }
            return new SheetFieldBindable(sheetField);
        }

        /// <summary>
        /// Restores the sheet's contents from the _oldSheet snapshot with CopyTo.
        /// </summary>
        private void ResetSheet(ref SheetX sheetToReset)
        {
            _oldSheet.CopyTo(sheetToReset);
        }

        /// <summary>
        /// Base adapter that exposes the wrapped field to the UI; the subclasses add typed views of
        /// its OutputValue.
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
            /// Each conversion builds a new OdRadioButton whose selected state mirrors OutputValue
            /// == "X". Any property change on it writes "X" or "" back to the field.
            /// </summary>
            public static implicit operator OdRadioButton(RadioButtonBindable radioButtonVM)
            {
                SheetFieldRadioButton sheetFieldRadio = (SheetFieldRadioButton)radioButtonVM.SheetField;
                OdRadioButton radio = new OdRadioButton
                {
                    Name = sheetFieldRadio.RadioButtonName,
                    IsSelected = sheetFieldRadio.OutputValue == "X"
                };

                radio.PropertyChanged += (sender, e) =>
                {
                    OdRadioButton radioBtn = (OdRadioButton)sender;
                    sheetFieldRadio.OutputValue = radioBtn.IsSelected ? "X" : "";
                };

                return radio;
            }
        }

        /// <summary>
        /// Checked means OutputValue is exactly "X". Setting it writes "X" or "" and raises the
        /// change.
        /// </summary>
        public class CheckBoxBindable : SheetFieldBindable
        {
            public bool IsChecked
            {
                get => SheetField.OutputValue == "X";
                set
                {
                    SheetField.OutputValue = value ? "X" : "";
                    RaisePropertyChanged(() => IsChecked);
                }
            }

            public CheckBoxBindable(SheetFieldCheckBox sheetField) : base(sheetField)
            {
            }

            public CheckBoxBindable(SheetFieldRadioButton sheetField) : base(sheetField)
            {
            }
        }

        /// <summary>
        /// Adapter for single-line text fields. Name and birthdate fields are also passed on to the
        /// parent checklist when one is set.
        /// </summary>
        public class TextBoxBindable : SheetFieldBindable
        {
            private CheckinChecklistVM _parentChecklistVM;

            /// <summary>
            /// Name, birthdate and tooth-number fields are read-only for the patient.
            /// </summary>
            public bool CanUserEdit
            {
                get
                {
                    SheetFieldTextBox textBox = (SheetFieldTextBox)SheetField;
                    return !textBox.IsFirstName && !textBox.IsLastName && !textBox.IsBirthdateField && !textBox.IsToothNumField;
                }
            }

            /// <summary>
            /// A birthdate field stores a DateTime as a tick count in OutputValue. Any other field,
            /// an empty value or unparsable text shows the current date.
            /// </summary>
            public DateTime SelectedDate
            {
                get
                {
                    if (((SheetFieldTextBox)SheetField).IsBirthdateField && 
                        !string.IsNullOrEmpty(SheetField.OutputValue) && 
                        long.TryParse(SheetField.OutputValue, out long ticks))
                    {
                        return new DateTime(ticks);
                    }
                    return DateTime.Now;
                }
                // The setter does not write OutputValue itself; it passes birthdates to the
                // parent, so with no parent only the change is raised.
                set
                {
                    if (((SheetFieldTextBox)SheetField).IsBirthdateField)
                    {
                        _parentChecklistVM?.SetBirthdate(value);
                    }
                    RaisePropertyChanged(() => SelectedDate);
                }
            }

            /// <summary>
            /// Writes the text into OutputValue first, then mirrors first and last name fields to
            /// the parent checklist.
            /// </summary>
            public string EnteredText
            {
                get => SheetField.OutputValue;
                set
                {
                    SheetField.OutputValue = value;

                    SheetFieldTextBox sheetFieldText = (SheetFieldTextBox)SheetField;

                    if (sheetFieldText.IsFirstName)
                    {
                        _parentChecklistVM?.SetFName(value);
                    }
                    else if (sheetFieldText.IsLastName)
                    {
                        _parentChecklistVM?.SetLName(value);
                    }

                    RaisePropertyChanged(() => EnteredText);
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

        /// <summary>
        /// OutputValue has the form "selected;opt1|opt2|...". With selection "B" and options A, B,
        /// C the setter writes "B;A|B|C".
        /// </summary>
        public class ComboBoxBindable : SheetFieldBindable
        {
            public string SelectedComboItem
            {
                get
                {
                    // An empty value shows no selection. The getter otherwise returns the text
                    // before the first ';'.
                    if (SheetField.OutputValue.IsNullOrEmpty())
                    {
                        return "";
                    }
                    else 
                    {
                        return SheetField.OutputValue.Substring(0, SheetField.OutputValue.IndexOf(';'));
                    }
                }
                set
                {
                    // The options are rebuilt from FieldValue each time, so OutputValue always
                    // carries the full current option list after the selection.
                    List<string> options = ListOptions;
                    SheetField.OutputValue = value + ";";
                    foreach (string option in options)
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
                    //This makes the list of options that is shown, which is different from the OutputValue.
                    string[] comboInfo = SheetField.FieldValue.Split(';');
                    return comboInfo[1].Split('|').ToList();
                }
            }

            /// <summary>
            /// Rewrites OutputValue into the canonical form on creation. A stored "B" without ';'
            /// is taken whole as the selection and becomes "B;A|B|C".
            /// </summary>
            public ComboBoxBindable(SheetFieldComboBox sheetField) : base(sheetField)
            {
                if (sheetField.OutputValue.IsNullOrEmpty())
                {
                    SelectedComboItem = "";
                }
                else
                {
                    int firstOptionsIndex = SheetField.OutputValue.IndexOf(';');
                    if (firstOptionsIndex < 0)
                    {
                        firstOptionsIndex = SheetField.OutputValue.Length;
                    }
                    SelectedComboItem = SheetField.OutputValue.Substring(0, firstOptionsIndex);
                }
            }
        }

        public class SignatureBindable : SheetFieldBindable
        {
            /// <summary>
            /// Signature strokes are held in OutputValue as text, and SignatureHelper converts them
            /// to and from points on every get and set.
            /// </summary>
            public IEnumerable<Point> Points
            {
                get => SignatureHelper.StringToPoints(SheetField.OutputValue);
                set => SheetField.OutputValue = SignatureHelper.PointsToString(value);
            }

            public SignatureBindable(SheetFieldSignatureBox sheetField) : base(sheetField)
            {
            }
        }

        /// <summary>
        /// Wraps every button of a radio group, and its header is the field's UI label.
        /// </summary>
        public class RadioGroupBindable : SheetFieldBindable
        {
            private List<OdRadioButton> _listRadioButtons;
            /// <summary>
            /// The buttons are converted once and cached, because each implicit conversion makes a
            /// new OdRadioButton with its own write-back handler. Buttons added to
            /// ListRadioButtonVMs after the first read are not shown.
            /// </summary>
            public List<OdRadioButton> ListRadioButtons
            {
                get
                {
                    if (_listRadioButtons == null)
                    {
                        _listRadioButtons = ListRadioButtonVMs.Select(x => (OdRadioButton)x).ToList();
                    }
                    return _listRadioButtons;
                }
            }

            public List<RadioButtonBindable> ListRadioButtonVMs { get; set; } = new List<RadioButtonBindable>();
            public string Header => SheetField.UiLabel;

            public RadioGroupBindable(SheetFieldRadioButtonGroup sheetField) : base(sheetField)
            {
                sheetField.ListRadioButtons.ForEach(x => ListRadioButtonVMs.Add(new RadioButtonBindable(x)));
            }
        }

        /// <summary>
        /// Wraps each checkbox in the group in its own CheckBoxBindable, in the field's list order.
        /// </summary>
        public class CheckBoxGroupBindable : SheetFieldBindable
        {
            public List<CheckBoxBindable> ListCheckBoxVMs { get; set; } = new List<CheckBoxBindable>();

            public CheckBoxGroupBindable(SheetFieldCheckBoxGroup sheetField) : base(sheetField)
            {
                sheetField.ListCheckBoxes.ForEach(x => ListCheckBoxVMs.Add(new CheckBoxBindable(x)));
            }
        }
        /// <summary>
        /// The group has a fixed set of medication slots, one per text box in ListMedications. A
        /// slot is visible when its text is non-empty. Adding fills the first empty slot and
        /// removing clears it, so CanAddMed turns false once every slot is filled.
        /// </summary>
        public class MedInputGroupBindable : SheetFieldBindable
        {
            public List<MedInputRowItem> ListVisibleRowItems => ListRowItems.FindAll(x => !string.IsNullOrEmpty(x.InputMedTextBox.EnteredText));
            public bool HasNewMeds => ListVisibleNewItems.Count > 0;
            public bool HasExistingMeds => ListVisibleExistingItems.Count > 0;
            public bool CanAddMed => ListRowItems.Any(x => string.IsNullOrEmpty(x.InputMedTextBox.EnteredText));
            public List<MedInputRowItem> ListVisibleNewItems
            {
                get
                {
                    return ListVisibleRowItems.FindAll(x => x.IsNew);
                }
            }
            public List<MedInputRowItem> ListVisibleExistingItems
            {
                get
                {
                    return ListVisibleRowItems.FindAll(x => !x.IsNew);
                }
            }
            public List<MedInputRowItem> ListRowItems { get; set; } = new List<MedInputRowItem>();

            public MedInputGroupBindable(SheetFieldMedInputGroup sheetField) : base(sheetField)
            {
                foreach (SheetFieldTextBox inputMed in sheetField.ListMedications)
                {
                    // Pairs each input with its status checkbox by name, so "inputMed3" is matched
                    // with "checkMed3"; no match gives null.
                    SheetFieldCheckBox checkMed = sheetField.ListMedStatus.FirstOrDefault(y => inputMed.FieldName.Replace("inputMed", "checkMed") == y.FieldName);
                    this.ListRowItems.Add(new MedInputRowItem(inputMed, checkMed, this));
                }
            }

            public IAsyncCommand AddNewMedCommand => SetCommandReentranceBlockAsync(() => AddNewMedCommand, async () =>
            {
                // Returns early when no empty slot is left.
                if (!CanAddMed)
                {
                    return;
                }
                string medicationName = await NavigationManager.Inst.ShowInputBox("Enter Medication Name", InputBoxMode.OneLineAccept);
                // A blank or cancelled entry changes nothing.
                if (string.IsNullOrWhiteSpace(medicationName))
                {
                    return;
                }
                // Writes into the first empty slot, which the CanAddMed check above shows exists.
                MedInputRowItem newRow = ListRowItems.FirstOrDefault(x => string.IsNullOrEmpty(x.InputMedTextBox.EnteredText));
                newRow.InputMedTextBox.EnteredText = medicationName;
                Refresh();
            });
            /// <summary>
            /// Raises the visibility and count properties that depend on the slots' text, so the
            /// lists regroup after an add, rename or removal.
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
        /// <summary>
        /// One medication slot with its name box, its status checkbox and a link back to the group
        /// for refreshes.
        /// </summary>
        public class MedInputRowItem : ExtendedBindableObject
        {
            public MedInputGroupBindable Parent;

            public MedInputCheckBoxBindable CheckMedStatus { get; set; }
            public MedInputTextBoxBindable InputMedTextBox { get; set; }
            public bool IsNew { get; set; }

            public MedInputRowItem(SheetFieldTextBox sheetFieldInputMed, SheetFieldCheckBox sheetFieldCheckMed, MedInputGroupBindable parent)
            {
                // A slot with no preset FieldValue is counted as a new medication; a preset one is
                // an existing one.
                IsNew = ((SheetFieldAbs)sheetFieldInputMed).FieldValue.IsNullOrEmpty();
                this.Parent = parent;
                // Without a matching status checkbox a hidden stand-alone checkbox is created, so
                // CheckMedStatus is never null.
                if (sheetFieldCheckMed != null)
                {
                    CheckMedStatus = new MedInputCheckBoxBindable(sheetFieldCheckMed, true);
                }
                else
                {
                    CheckMedStatus = new MedInputCheckBoxBindable(new SheetFieldCheckBox(), false);
                }
                InputMedTextBox = new MedInputTextBoxBindable(sheetFieldInputMed);
            }

            /// <summary>
            /// Clearing the text hides the slot and frees it for AddNewMedCommand.
            /// </summary>
            public IAsyncCommand RemoveCommand => SetCommand(() => RemoveCommand, () =>
            {
                InputMedTextBox.EnteredText = "";
                Parent.Refresh();
            });

            /// <summary>
            /// Opens the input box filled with the current name; a blank result leaves the name
            /// unchanged.
            /// </summary>
            public IAsyncCommand RenameMedication => SetCommandReentranceBlockAsync(() => RenameMedication, async () =>
            {
                string medicationName = await NavigationManager.Inst.ShowInputBox("Enter Medication Name", InputBoxMode.OneLineAccept, InputMedTextBox.EnteredText);
                if (string.IsNullOrWhiteSpace(medicationName))
                {
                    return;
                }
                InputMedTextBox.EnteredText = medicationName;
                Parent.Refresh();
            });
        }

        /// <summary>
        /// Status checkbox for one medication. Checked means the patient has marked the medication
        /// as no longer taken.
        /// </summary>
        public class MedInputCheckBoxBindable : CheckBoxBindable
        {
            public bool IsVisible { get; set; }
            public bool IsMarkedNoLongerTaking
            {
                get => IsChecked;
                set => IsChecked = value;
            }

            public MedInputCheckBoxBindable(SheetFieldCheckBox sheetField, bool isCheckVisible) : base(sheetField)
            {
                IsVisible = isCheckVisible;
                // Assigning the current value back rewrites OutputValue as exactly "X" or ""
                // through IsChecked.
                IsMarkedNoLongerTaking = sheetField.OutputValue == "X";
            }
        }

        /// <summary>
        /// Medication name box with no parent, so its text is never passed on as a patient name.
        /// </summary>
        public class MedInputTextBoxBindable : TextBoxBindable
        {
            public MedInputTextBoxBindable(SheetFieldTextBox sheetField) : base(sheetField, null)
            {
                PritaViaResourceDictionary rd = new PritaViaResourceDictionary();

                // An empty stored value is written back as "" through EnteredText; any other value
                // is written back unchanged.
                if (sheetField.OutputValue.IsNullOrEmpty())
                {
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
