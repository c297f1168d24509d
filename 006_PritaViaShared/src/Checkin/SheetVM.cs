/*
 * SheetVM runs a check-in wizard that steps one at a time through the parent checklist's action
 * items, each of which is a form sheet or a patient photo step. SetPageForAction makes an item
 * current, clears validation, wraps a sheet's fields in bindable objects and then fires
 * OnSheetSet. The Previous and Next commands move by index through the parent's ListActionItems;
 * Next validates first and closes the page after the last item. The photo commands keep a
 * MediaFile in the item's Tag and switch IsActionNeeded. The nested bindable classes read and
 * write each field's OutputValue, using "X" to mean checked.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PritaVia.Shared.Controls.RadioGroupSheet;
using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace PritaVia.Shared.Checkin
{
    public class SheetVM : ViewModelBase
    {
        /// <summary>
        /// Only the two-argument constructor sets this; the position properties, the navigation
        /// commands and OnPagePopped all dereference it.
        /// </summary>
        private readonly CheckinChecklistVM _parentVM;

        /// <summary>
        /// Called at the end of every SetPageForAction. The constructor's own call runs before
        /// anyone can subscribe, so subscribers hear only about later page changes.
        /// </summary>
        public Action OnSheetSet;

        /// <summary>
        /// Lists the properties below that are computed from ItemCur and so go stale whenever it
        /// changes.
        /// </summary>
        [ODBindableProperty(
            new string[]
            {
                nameof(Header),
                nameof(ProgressText),
                nameof(IsFirstItem),
                nameof(IsLastItem),
                nameof(PhotoSource),
                nameof(IsSheetPage),
                nameof(IsPhotoValid)
            }
        )]
        public ActionItem ItemCur
        {
            get => GetBindableProperty(() => ItemCur);
            set => SetBindableProperty(() => ItemCur, value);
        }

        public List<SheetFieldBindable> ListSheetFieldBindables
        {
            get => GetBindableProperty(() => ListSheetFieldBindables, new List<SheetFieldBindable>());
            set => SetBindableProperty(() => ListSheetFieldBindables, value);
        }

        /// <summary>
        /// Shows a one-based position: the third of five items has index 2 and shows "3/5". An item
        /// missing from the list gives IndexOf -1 and shows "0/5".
        /// </summary>
        public string ProgressText => $"{_parentVM.ListActionItems.IndexOf(ItemCur) + 1}/{_parentVM.ListActionItems.Count}";
        public bool IsFirstItem => _parentVM.ListActionItems.IndexOf(ItemCur) == 0;
        /// <summary>
        /// With a single-item list, IsFirstItem and IsLastItem are both true.
        /// </summary>
        public bool IsLastItem => _parentVM.ListActionItems.IndexOf(ItemCur) == _parentVM.ListActionItems.Count - 1;
        public bool IsPhotoValid => !ItemCur.IsActionNeeded;
        public bool IsSheetPage => ItemCur.ActionType == CheckinActionType.Sheet;

        /// <summary>
        /// Shows the placeholder image from the base assembly unless the current item is a photo
        /// step whose Tag holds a MediaFile. For a photo, the stream factory reopens the file's
        /// stream each time the image loads.
        /// </summary>
        public ImageSource PhotoSource {
            get {
                if (ItemCur.ActionType != CheckinActionType.PatientPhoto || ItemCur.Tag == null || !(ItemCur.Tag is MediaFile))
                {
                    return ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png", Assembly.GetAssembly(typeof(ViewModelBase)));
                }else
                {
                    return ImageSource.FromStream(() => ItemCur.GetTag<MediaFile>().GetStream());
                }
            }
        }

        public SheetVM() { }

        /// <summary>
        /// Shows the given item at once, so the derived properties are valid from construction.
        /// </summary>
        public SheetVM(CheckinChecklistVM parentVM, ActionItem itemCur)
        {
            _parentVM = parentVM;
            SetPageForAction(itemCur);
        }

        /// <summary>
        /// Leaving a sheet page, including by going back, records whether it failed Validate, so an
        /// incomplete sheet stays flagged. Photo items keep the flag set by the photo commands.
        /// </summary>
        public override async Task OnPagePopped()
        {
            if (IsSheetPage) ItemCur.IsActionNeeded = !Validate();
            _parentVM.SheetVM = null;
        }

        /// <summary>
        /// Going back skips validation, so a half-filled sheet can be left this way.
        /// </summary>
        public IAsyncCommand PreviousCommand => SetCommandReentranceBlockAsync(
            () => PreviousCommand,
            async () =>
            {
                if (IsFirstItem) return;

                await ShowLoadingPage("Loading...");
                // Index minus one cannot go below zero, because the first item returned above.
                var itemPrev = _parentVM.ListActionItems[_parentVM.ListActionItems.IndexOf(ItemCur) - 1];
                SetPageForAction(itemPrev);
                await HideLoadingPage();
            }
        );

        public IAsyncCommand NextCommand => SetCommandReentranceBlockAsync(
            () => NextCommand,
            async () => 
            {
                // Validate gates both kinds of item, but only sheet items are marked done here.
                // Photo items are marked done when a photo is taken.
                if (!Validate()) return;
                if (IsSheetPage) ItemCur.IsActionNeeded = false;

                // On the last item, Next pops the page instead of advancing.
                if (IsLastItem)
                {
                    await NavigationManager.Inst.PopAsync();
                    return;
                }

                await ShowLoadingPage("Loading...");
                var itemNext = _parentVM.ListActionItems[_parentVM.ListActionItems.IndexOf(ItemCur) + 1];
                SetPageForAction(itemNext);
                await HideLoadingPage();
            }
        );

        public IAsyncCommand TakePhotoCommand => SetCommandReentranceBlockAsync
        (
            () => TakePhotoCommand,
            async () =>
            {
                // Returns silently when camera permission is not granted.
                if (!await PermissionIsGranted<Permissions.Camera>()) return;
                StoreCameraMediaOptions options = new StoreCameraMediaOptions
                {
                    DefaultCamera = CameraDevice.Front,
                    CompressionQuality = 90,
                    PhotoSize = PhotoSize.Medium
                };

                MediaFile photo = null;

                try
                {
                    // A cancelled capture, or the permission exception caught below, leaves photo
                    // null, and the item is then left untouched.
                    photo = await CrossMedia.Current.TakePhotoAsync(options);
                }
                catch (MediaPermissionException)
                {
                    await DisplayAlert("Permissions Needed", "Go to the settings menu on this device and allow this app to access the camera", "Cancel");
                }

                if (photo != null)
                {
                    // Disposes the previous photo before replacing it so its resources are
                    // released. A non-null Tag on a photo step is taken to be a MediaFile.
                    if (ItemCur.Tag != null)
                    {
                        ItemCur.GetTag<MediaFile>().Dispose();
                        ItemCur.Tag = null;
                    }
                    ItemCur.Tag = photo;
                    ItemCur.IsActionNeeded = false;
                    // The item object is the same, so ItemCur is raised again to refresh
                    // PhotoSource and IsPhotoValid.
                    UpdateProperties();
                }
            }
        );

        /// <summary>
        /// Marks the step as needing action again, so IsPhotoValid turns false and Next's
        /// validation applies.
        /// </summary>
        public IAsyncCommand RemovePhotoCommand => SetCommand(
            () => RemovePhotoCommand,
            () =>
            {
                if (ItemCur.Tag != null)
                {
                    ItemCur.GetTag<MediaFile>().Dispose();
                    ItemCur.Tag = null;
                }
                ItemCur.IsActionNeeded = true;
                UpdateProperties();
            }
        );

        /// <summary>
        /// Raises change for ItemCur without replacing it, so bindings on ItemCur and its listed
        /// derived properties are refreshed.
        /// </summary>
        public void UpdateProperties()
        {
            RaisePropertyChanged<ActionItem>(() => ItemCur);
        }

        private void SetPageForAction(ActionItem itemCur)
        {
            // ItemCur must be set first, because IsSheetPage below reads it.
            ItemCur = itemCur;
            ClearValidation();

            // Non-sheet items leave ListSheetFieldBindables as it was.
            if (IsSheetPage)
            {
                // Each visit builds new wrapper objects. Entered values persist because they live
                // in the underlying fields' OutputValue, not in the wrappers.
                ListSheetFieldBindables = (itemCur.GetTag<SheetX>().ListSheetFields
                                          .Select(x => GetBindableFromSheetField(x)))
                                          .ToList();
            }

            OnSheetSet?.Invoke();
        }

        /// <summary>
        /// The first matching type wins. A standalone radio button is shown as a checkbox, and an
        /// unrecognised field type gets the plain base wrapper. Only text boxes receive the parent
        /// checklist, so that name and birthdate edits reach it.
        /// </summary>
        private SheetFieldBindable GetBindableFromSheetField(SheetFieldAbs sheetField)
        {
            if (sheetField is SheetFieldRadioButtonGroup sheetFieldGroup)
            {
                return new RadioGroupBindable(sheetFieldGroup);
            }
            else if (sheetField is SheetFieldRadioButton sheetFieldRadioButton)
            {
                return new CheckBoxBindable(sheetFieldRadioButton);
            }
            else if (sheetField is SheetFieldCheckBox sheetFieldCheckbox)
            {
                return new CheckBoxBindable(sheetFieldCheckbox);
            }
            else if (sheetField is SheetFieldTextBox sheetFieldTextBox)
            {
                return new TextBoxBindable(sheetFieldTextBox, _parentVM);
            }
            else if (sheetField is SheetFieldTextArea sheetFieldTextArea)
            {
                return new TextAreaBindable(sheetFieldTextArea);
            }
            else if (sheetField is SheetFieldComboBox sheetFieldComboBox)
            {
                return new ComboBoxBindable(sheetFieldComboBox);
            }
            else if (sheetField is SheetFieldSignatureBox sheetFieldSignatureBox)
            {
                return new SignatureBindable(sheetFieldSignatureBox);
            }
            else if (sheetField is SheetFieldMedInputGroup sheetFieldMedInputGroup)
            {
                return new MedInputGroupBindable(sheetFieldMedInputGroup);
            }

            return new SheetFieldBindable(sheetField);
        }

        /// <summary>
        /// Base wrapper that holds the field being shown. The subclasses expose that field's
        /// OutputValue in a form the controls can bind to.
        /// </summary>
        public class SheetFieldBindable : ExtendedBindableObject
        {
            public SheetFieldAbs SheetField { get; set; }

            public SheetFieldBindable(SheetFieldAbs sheetField) 
            {
                SheetField = sheetField;
            }
        }

        public class RadioGroupBindable : SheetFieldBindable
        {
            public string Header => SheetField.UiLabel;
            public List<RadioButtonBindable> ListRadioButtonVMs { get; set; } = new List<RadioButtonBindable>();

            private List<OdRadioButton> _listRadioButtons;
            /// <summary>
            /// Converts the button wrappers once, through the implicit operator, and caches the
            /// result. The same OdRadioButton instances and their write-back handlers are reused,
            /// and entries added to ListRadioButtonVMs after the first read are not reflected.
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

            public RadioGroupBindable(SheetFieldRadioButtonGroup sheetField) : base(sheetField)
            {
                sheetField.ListRadioButtons.ForEach(x => ListRadioButtonVMs.Add(new RadioButtonBindable(x)));
            }
        }

        /// <summary>
        /// Holds a fixed set of medication text-box slots, and a slot counts as used when its text
        /// is non-empty. For example, five slots with two filled give two visible entries,
        /// HasNewMeds true and CanAddMed true. With all five filled, CanAddMed is false.
        /// </summary>
        public class MedInputGroupBindable : SheetFieldBindable
        {
            public List<TextBoxBindable> ListTextBoxVMs { get; set; } = new List<TextBoxBindable>();

            public List<TextBoxBindable> ListVisibleTextBoxVMs => ListTextBoxVMs.FindAll(x => !string.IsNullOrEmpty(x.EnteredText));

            public bool HasNewMeds => ListVisibleTextBoxVMs.Count > 0;
            public bool CanAddMed => ListTextBoxVMs.FirstOrDefault(x => string.IsNullOrEmpty(x.EnteredText)) != null;


            public MedInputGroupBindable(SheetFieldMedInputGroup sheetField) : base(sheetField)
            {
                // Each slot gets this group, so that clearing a slot can refresh the group's
                // derived properties.
                sheetField.ListMedications.ForEach(x => ListTextBoxVMs.Add(new MedInputTextBoxBindable(x, this)));
            }

            public IAsyncCommand AddNewMedCommand => SetCommandReentranceBlockAsync(
                () => AddNewMedCommand,
                async () => 
                {
                    if (!CanAddMed) return;
                    string medName = await NavigationManager.Inst.ShowInputBox("Enter Medication Name");
                    if (string.IsNullOrWhiteSpace(medName)) return;
                    // The CanAddMed check above guarantees an empty slot exists to receive the
                    // name.
                    ListTextBoxVMs.FirstOrDefault(x => string.IsNullOrEmpty(x.EnteredText)).EnteredText = medName;
                    Refresh();
                }
            );

            /// <summary>
            /// These three properties are computed and have no setters, so their change must be
            /// raised by hand after any slot changes.
            /// </summary>
            public void Refresh()
            {
                OnPropertyChanged(nameof(ListVisibleTextBoxVMs));
                OnPropertyChanged(nameof(HasNewMeds));
                OnPropertyChanged(nameof(CanAddMed));
            }
        }

        public class MedInputTextBoxBindable : TextBoxBindable
        {
            MedInputGroupBindable _parent;
            /// <summary>
            /// Passes no parent checklist, so these boxes never forward names or birthdates.
            /// </summary>
            public MedInputTextBoxBindable(SheetFieldTextBox sheetField, MedInputGroupBindable parent) : base(sheetField, null)
            {
                _parent = parent;
            }

            public IAsyncCommand ClearCommand => SetCommand(
                () => ClearCommand,
                () =>
                {
                    // An empty string makes the slot unused again: it drops from the visible list
                    // and can be refilled by AddNewMedCommand.
                    EnteredText = "";
                    _parent?.Refresh();
                }
            );
        }

        public class RadioButtonBindable : SheetFieldBindable
        {
            public RadioButtonBindable(SheetFieldRadioButton sheetField) : base(sheetField) { }

            /// <summary>
            /// Each conversion creates a new button whose IsSelected starts from OutputValue ==
            /// "X". Its handler writes "X" or "" back on any property change, based on IsSelected.
            /// </summary>
            public static implicit operator OdRadioButton(RadioButtonBindable radioButtonVM)
            {
                var sheetFieldRadio = (SheetFieldRadioButton)radioButtonVM.SheetField;
                var odRadioButton = new OdRadioButton()
                {
                    Name = sheetFieldRadio.RadioButtonName,
                    IsSelected = sheetFieldRadio.OutputValue == "X"
                };

                odRadioButton.PropertyChanged += (sender, e) =>
                {
                    var sender_ = (OdRadioButton)sender;
                    sheetFieldRadio.OutputValue = sender_.IsSelected ? "X" : "";
                };

                return odRadioButton;
            }
        }

        public class CheckBoxBindable : SheetFieldBindable
        {
            public bool IsChecked
            {
                // Any OutputValue other than exactly "X" reads as unchecked.
                get => SheetField.OutputValue == "X";
                set
                {
                    SheetField.OutputValue = value ? "X" : "";
                    RaisePropertyChanged(() => IsChecked);
                }
            }

            public CheckBoxBindable(SheetFieldCheckBox sheetField) : base(sheetField) { }
            public CheckBoxBindable(SheetFieldRadioButton sheetField) : base(sheetField) { }
        }

        public class TextBoxBindable : SheetFieldBindable
        {
            private CheckinChecklistVM _parentChecklistVM;

            /// <summary>
            /// Fields flagged as first name, last name, birthdate or tooth number are read-only for
            /// the user.
            /// </summary>
            public bool CanUserEdit
            {
                get
                {
                    var sheetFieldTextBox = (SheetFieldTextBox)SheetField;
                    return !sheetFieldTextBox.IsFirstName &&
                           !sheetFieldTextBox.IsLastName &&
                           !sheetFieldTextBox.IsBirthdateField &&
                           !sheetFieldTextBox.IsToothNumField;
                }
            }

            /// <summary>
            /// For birthdate fields, OutputValue holds DateTime ticks as text. An empty or
            /// unparseable value, or any non-birthdate field, yields the current time.
            /// </summary>
            public DateTime SelectedDate
            {
                get
                {
                    if (((SheetFieldTextBox)SheetField).IsBirthdateField) {
                        if (!string.IsNullOrEmpty(SheetField.OutputValue) && long.TryParse(SheetField.OutputValue, out long dateLong))
                        {
                            return new DateTime(dateLong);
                        }
                    }
                    
                    return DateTime.Now;
                }
                // Writes nothing into OutputValue itself. For birthdate fields it hands the date
                // to the parent checklist and does nothing more when there is no parent.
                set
                {
                    if (((SheetFieldTextBox)SheetField).IsBirthdateField)
                    {
                        _parentChecklistVM?.SetBirthdate((DateTime)value);
                    }
                    RaisePropertyChanged(() => SelectedDate);
                }
            }

            /// <summary>
            /// Stores the text first, then forwards first-name and last-name edits to the parent
            /// checklist when one was given.
            /// </summary>
            public string EnteredText {
                get => SheetField.OutputValue;
                set {
                    SheetField.OutputValue = value;

                    var sheetFieldText = (SheetFieldTextBox)SheetField;
                    if (sheetFieldText.IsFirstName) 
                    {
                        _parentChecklistVM?.SetFName(value);
                    }else if (sheetFieldText.IsLastName)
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
            public TextAreaBindable(SheetFieldTextArea sheetField) : base(sheetField) { }
        }

        public class ComboBoxBindable : SheetFieldBindable
        {
            /// <summary>
            /// Strips leading and trailing semicolons, then splits on '|'. For example, "a|b|c;"
            /// becomes "a|b|c" and then three options: a, b and c.
            /// </summary>
            public List<string> ListOptions => SheetField.FieldValue.Trim(';').Split('|').ToList();

            public ComboBoxBindable(SheetFieldComboBox sheetField) : base(sheetField) { }
        }

        public class SignatureBindable : SheetFieldBindable
        {
            /// <summary>
            /// The signature is stored as text in OutputValue through SignatureHelper, so each read
            /// rebuilds the points from that text.
            /// </summary>
            public IEnumerable<Point> Points
            {
                get => SignatureHelper.StringToPoints(SheetField.OutputValue);
                set => SheetField.OutputValue = SignatureHelper.PointsToString(value);
            }

            public SignatureBindable(SheetFieldSignatureBox sheetField) : base(sheetField) { }
        }
    }
}
