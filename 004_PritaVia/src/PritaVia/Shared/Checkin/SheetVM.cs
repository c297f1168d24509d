/*
 * Runs a step-by-step check-in page over the parent checklist's ordered action items, where each
 * step is either a patient photo or a sheet of fields. SetPageForAction makes an item current and,
 * for a sheet step, wraps each sheet field in one of the nested bindable classes. Those wrappers
 * read and write the field's OutputValue directly, so edits land on the sheet objects the parent
 * checklist holds. Previous and Next move through the parent's list by index, and Next validates
 * before moving on. The photo commands keep the captured MediaFile in the current item's Tag and
 * dispose any earlier one before replacing or removing it.
 */
using PritaVia.Base;
using static PritaVia.Shared.Controls.RadioGroupSheet;
using RenneRen;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PritaVia.Shared.Checkin
{
    public class SheetVM : ViewModelBase
    {
        /// <summary>
        /// Set only by the two-argument constructor; it supplies the ordered ListActionItems used
        /// for navigation and position, and its SheetVM reference is cleared when this page is
        /// popped.
        /// </summary>
        private readonly CheckinChecklistVM _parentVM;
        /// <summary>
        /// Invoked at the end of every SetPageForAction, after ItemCur and the field list are
        /// updated. The constructor's own call runs before any caller can subscribe, so that first
        /// invocation finds no handler.
        /// </summary>
        public Action OnSheetSet;

        /// <summary>
        /// The listed names are the computed properties below, each derived from ItemCur.
        /// </summary>
        [ODBindableProperty(new string[] {
            nameof(Header),
            nameof(ProgressText),
            nameof(IsFirstItem),
            nameof(IsLastItem),
            nameof(PhotoSource),
		    nameof(IsSheetPage),
            nameof(IsPhotoValid),
        })]
        public ActionItem ItemCur
        {
            get => GetBindableProperty(() => ItemCur);
            set => SetBindableProperty(() => ItemCur, value);
        }

        public List<SheetFieldBindable> ListSheetFieldBindables
        {
            // Falls back to an empty list when no sheet step has set it, such as on a photo step.
            get => GetBindableProperty(() => ListSheetFieldBindables, new List<SheetFieldBindable>() { });
            set => SetBindableProperty(() => ListSheetFieldBindables, value);
        }

        /// <summary>
        /// One-based position. For example, the item at index 2 of 5 items gives "3/5", and an item
        /// missing from the list gives "0/5" because IndexOf returns -1.
        /// </summary>
        public string ProgressText => $"{_parentVM.ListActionItems.IndexOf(ItemCur) + 1}/{_parentVM.ListActionItems.Count}";
        public bool IsFirstItem => _parentVM.ListActionItems.IndexOf(ItemCur) == 0;
        /// <summary>
        /// In a one-item list the same item is both first and last.
        /// </summary>
        public bool IsLastItem => _parentVM.ListActionItems.IndexOf(ItemCur) == _parentVM.ListActionItems.Count - 1;
        public bool IsPhotoValid => !ItemCur.IsActionNeeded;
        public bool IsSheetPage => ItemCur.ActionType == CheckinActionType.Sheet;

        public ImageSource PhotoSource
        {
            get
            {
                // A photo is shown only for a photo step whose Tag actually holds a MediaFile;
                // every other case shows the bundled placeholder image.
                if (ItemCur.ActionType == CheckinActionType.PatientPhoto
                    && ItemCur.Tag != null
                    && ItemCur.Tag is MediaFile)
                {
                    // The stream factory reads the Tag when the image loads, not when this getter
                    // runs, so it uses whichever MediaFile the item holds at that time.
                    return ImageSource.FromStream(() =>
                    {
                        var mediaFile = ItemCur.GetTag<MediaFile>();
                        return mediaFile.GetStream();
                    });
                }
                else
                    return ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png", typeof(ViewModelBase).GetTypeInfo().Assembly);
            }
        }

        public SheetVM()
        {
        }

        public SheetVM(CheckinChecklistVM parentVM, ActionItem itemCur)
        {
            _parentVM = parentVM;
            SetPageForAction(itemCur);
        }

        /// <summary>
        /// Only a sheet step is re-marked from its current validation here. A photo step's flag is
        /// already kept current by TakePhotoCommand and RemovePhoto.
        /// </summary>
        public override async Task OnPagePopped()
        {
            if (IsSheetPage)
            {
                ItemCur.IsActionNeeded = !Validate();
            }

            // Clears the parent's reference to this view model so the parent no longer points at a
            // page that is gone.
            _parentVM.SheetVM = null;
        }

        /// <summary>
        /// Each read of these properties builds a new Command. Navigation runs fire-and-forget so
        /// the UI thread is not blocked.
        /// </summary>
        public ICommand PreviousCommand => new Command(() => TaskEx.FireAndForget(Previous));
        public ICommand NextCommand => new Command(() => TaskEx.FireAndForget(Next));
        public ICommand RemovePhotoCommand => new Command(() => RemovePhoto());

        /// <summary>
        /// Going back skips validation, so the user can leave an incomplete sheet; its
        /// IsActionNeeded is left unchanged by this path.
        /// </summary>
        public async Task Previous()
        {
            if (IsFirstItem)
                return;

            // The loading page covers the time SetPageForAction takes to rebuild the field
            // wrappers.
            await ShowLoadingPage("Loading...");
            var itemNext = _parentVM.ListActionItems[_parentVM.ListActionItems.IndexOf(ItemCur) - 1];
            SetPageForAction(itemNext);
            await HideLoadingPage();
        }

        public async Task Next()
        {
            // A failed validation stops here before anything changes, so the user stays on the
            // same step.
            if (!Validate()) return;
            if (IsSheetPage)
            {
                // A photo step is not touched here because its flag was already set when the photo
                // was taken or removed.
                ItemCur.IsActionNeeded = false;
            }

            // On the last item, Next closes the page instead of advancing.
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

        /// <summary>
        /// The options request the front camera, 90 compression quality and a medium photo size.
        /// </summary>
        public IAsyncCommand TakePhotoCommand => SetCommandReentranceBlockAsync(() => TakePhotoCommand, async () =>
        {
            StoreCameraMediaOptions options = new StoreCameraMediaOptions
            {
                DefaultCamera = CameraDevice.Front,
                CompressionQuality = 90,
                PhotoSize = PhotoSize.Medium
            };

            MediaFile photo = null;
            try
            {
                photo = await CrossMedia.Current.TakePhotoAsync(options);
            }
            catch (MediaPermissionException)
            {
                // After this alert, photo stays null and the item is left exactly as it was.
                await DisplayAlert("Permissions Needed", "Go to the settings menu on this device and allow this app to access the camera", "Cancel");
            }

            // A null result for any reason leaves the current photo and flags unchanged.
            if (photo != null)
            {
                // The previous MediaFile is disposed before the new one takes its place, which
                // releases the old capture.
                if (ItemCur.Tag != null)
                {
                    ItemCur.GetTag<MediaFile>().Dispose();
                    ItemCur.Tag = null;
                }

                ItemCur.Tag = photo;
                ItemCur.IsActionNeeded = false;
                // Re-raises ItemCur so PhotoSource and IsPhotoValid refresh with the new photo.
                UpdateProperties();
            }
        });

        public void RemovePhoto()
        {
            if (ItemCur.Tag != null)
            {
                ItemCur.GetTag<MediaFile>().Dispose();
                ItemCur.Tag = null;
            }

            // The step is marked as needing action even when there was no photo to remove.
            ItemCur.IsActionNeeded = true;
            UpdateProperties();
        }

        public void UpdateProperties()
        {
            RaisePropertyChanged(() => ItemCur);
        }

        /// <summary>
        /// ItemCur must be assigned first because ClearValidation and IsSheetPage both work from
        /// the new item.
        /// </summary>
        private void SetPageForAction(ActionItem itemCur)
        {
            ItemCur = itemCur;
            ClearValidation();

            if (IsSheetPage)
                ListSheetFieldBindables = ItemCur.GetTag<SheetX>().ListSheetFields.Select(x => GetBindableFromSheetField(x)).ToList();

            OnSheetSet?.Invoke();
        }

        /// <summary>
        /// The checks run in order and the first matching type wins. A standalone radio button is
        /// shown as a checkbox, and any unmatched field type gets the plain base wrapper. Only text
        /// boxes receive the parent checklist, so name and birthdate edits can reach it.
        /// </summary>
        private SheetFieldBindable GetBindableFromSheetField(SheetFieldAbs sheetField)
        {
            if (sheetField is SheetFieldRadioButtonGroup radioGroup)
            {
                return new RadioGroupBindable(radioGroup);
            }
            else if (sheetField is SheetFieldRadioButton radioButton)
            {
                return new CheckBoxBindable(radioButton);
            }
            else if (sheetField is SheetFieldCheckBox checkBox)
            {
                return new CheckBoxBindable(checkBox);
            }
            else if (sheetField is SheetFieldTextBox textBox)
            {
                return new TextBoxBindable(textBox, _parentVM);
            }
            else if (sheetField is SheetFieldTextArea textArea)
            {
                return new TextAreaBindable(textArea);
            }
            else if (sheetField is SheetFieldComboBox comboBox)
            {
                return new ComboBoxBindable(comboBox);
            }
            else if (sheetField is SheetFieldSignatureBox sigBox)
            {
                return new SignatureBindable(sigBox);
            }
            else if (sheetField is SheetFieldMedInputGroup medInput)
            {
                return new MedInputGroupBindable(medInput);
            }

            return new SheetFieldBindable(sheetField);
        }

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
            public List<RadioButtonBindable> ListRadioButtonVMs { get; set; } = new List<RadioButtonBindable>();

            /// <summary>
            /// The list is built on the first read and cached, so radio button view models added
            /// later do not appear in it.
            /// </summary>
            private List<OdRadioButton> _listRadioButtons;
            public List<OdRadioButton> ListRadioButtons
            {
                get
                {
                    if (_listRadioButtons == null)
                    {
                        // Each conversion uses the implicit operator on RadioButtonBindable, which
                        // creates a new OdRadioButton.
                        _listRadioButtons = ListRadioButtonVMs.Select(x => (OdRadioButton)x).ToList();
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

        public class MedInputGroupBindable : SheetFieldBindable
        {
            /// <summary>
            /// The group has a fixed number of slots, one per entry in the sheet's ListMedications.
            /// Filled slots are visible, and CanAddMed is true while an empty slot remains. For
            /// example, with 3 slots and 2 filled, 2 are visible and one more can be added.
            /// </summary>
            public List<TextBoxBindable> ListVisibleTextBoxVMs => ListTextBoxVMs.FindAll(x => !string.IsNullOrEmpty(x.EnteredText));
            public bool HasNewMeds => ListVisibleTextBoxVMs.Count > 0;
            public bool CanAddMed => ListTextBoxVMs.FirstOrDefault(x => string.IsNullOrEmpty(x.EnteredText)) != null;

            public List<TextBoxBindable> ListTextBoxVMs { get; set; } = new List<TextBoxBindable>();

            public MedInputGroupBindable(SheetFieldMedInputGroup sheetField) : base(sheetField)
            {
                sheetField.ListMedications.ForEach(x => ListTextBoxVMs.Add(new MedInputTextBoxBindable(x, this)));
            }

            public ICommand AddNewMedCommand => new Command(() =>
            {
                // When every slot is filled, no prompt is shown.
                if (!CanAddMed)
                    return;

                TaskEx.FireAndForget(async () =>
                {
                    var resp = await PritaVia.Base.NavigationManager.Inst.ShowInputBox("Enter Medication Name");
                    // Blank or whitespace answers are ignored, so no empty slot is consumed.
                    if (string.IsNullOrWhiteSpace(resp))
                        return;

                    // The answer fills the first empty slot in list order.
                    ListTextBoxVMs.FirstOrDefault(x => string.IsNullOrEmpty(x.EnteredText)).EnteredText = resp;
                    Refresh();
                });
            });

            /// <summary>
            /// The three computed properties have no change notifications of their own, so each
            /// must be raised here after any slot changes.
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
            private MedInputGroupBindable _parent;

            public MedInputTextBoxBindable(SheetFieldTextBox sheetField, MedInputGroupBindable parent) : base(sheetField)
            {
                _parent = parent;
            }

            /// <summary>
            /// Emptying the text frees the slot. Refreshing the parent then hides it and re-enables
            /// adding.
            /// </summary>
            public ICommand ClearCommand => new Command(() =>
            {
                EnteredText = "";
                _parent?.Refresh();
            });
        }

        public class RadioButtonBindable : SheetFieldBindable
        {
            public RadioButtonBindable(SheetFieldRadioButton sheetField) : base(sheetField)
            {
            }

            /// <summary>
            /// The field's OutputValue "X" means selected, and anything else means not selected.
            /// </summary>
            public static implicit operator OdRadioButton(RadioButtonBindable radioButtonVM)
            {
                var sheetFieldRadio = (SheetFieldRadioButton)radioButtonVM.SheetField;
                var intendedState = sheetFieldRadio.OutputValue == "X";
                OdRadioButton button = new OdRadioButton
                {
                    Name = sheetFieldRadio.RadioButtonName,
                    IsSelected = intendedState
                };
                // Any property change on the button writes its current selection back to the sheet
                // field, keeping the field's OutputValue in step with the control.
                button.PropertyChanged += (object sender, PropertyChangedEventArgs e) =>
                {
                    var radioButton = (OdRadioButton)sender;
                    sheetFieldRadio.OutputValue = radioButton.IsSelected ? "X" : "";
                };
                return button;
            }
        }

        public class CheckBoxBindable : SheetFieldBindable
        {
            /// <summary>
            /// Follows the same convention, where "X" means checked and an empty string means
            /// unchecked.
            /// </summary>
            public bool IsChecked
            {
                get
                {
                    return SheetField.OutputValue == "X";
                }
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

        public class TextBoxBindable : SheetFieldBindable
        {
            private CheckinChecklistVM _parentChecklistVM;

            /// <summary>
            /// First name, last name, birthdate and tooth number fields are read-only to the user.
            /// </summary>
            public bool CanUserEdit
            {
                get
                {
                    var sheetField = (SheetFieldTextBox)SheetField;
                    return !sheetField.IsFirstName && !sheetField.IsLastName && !sheetField.IsBirthdateField && !sheetField.IsToothNumField;
                }
            }

            /// <summary>
            /// A birthdate is stored in OutputValue as a tick count. A non-birthdate field, an
            /// empty value or an unparsable value all return the current time.
            /// </summary>
            public DateTime SelectedDate
            {
                get
                {
                    if (((SheetFieldTextBox)SheetField).IsBirthdateField)
                    {
                        if (!string.IsNullOrEmpty(SheetField.OutputValue) && long.TryParse(SheetField.OutputValue, out var ticks))
                            return new DateTime(ticks);
                    }

                    return DateTime.Now;
                }
                // The setter does not write OutputValue itself; only the parent's SetBirthdate can
                // store it, so without a parent the chosen date is not kept.
                set
                {
                    if (((SheetFieldTextBox)SheetField).IsBirthdateField)
                        _parentChecklistVM?.SetBirthdate(value);

                    RaisePropertyChanged(() => SelectedDate);
                }
            }

            public string EnteredText
            {
                get
                {
                    return SheetField.OutputValue;
                }
                // The text is stored on the field first. A first or last name is then also
                // forwarded to the parent checklist.
                set
                {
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
                    RaisePropertyChanged(() => EnteredText);
                }
            }

            /// <summary>
            /// The parent is optional, so medication slots are built without one.
            /// </summary>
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
            public List<string> ListOptions
            {
                get
                {
                    // Outer semicolons are trimmed and the remainder is split on '|'. For example,
                    // ";Yes|No;" gives "Yes" and "No".
                    return SheetField.FieldValue.Trim(';').Split('|').ToList();
                }
            }

            public ComboBoxBindable(SheetFieldComboBox sheetField) : base(sheetField)
            {
            }
        }

        public class SignatureBindable : SheetFieldBindable
        {
            /// <summary>
            /// Points are stored as "x,y" pairs joined by ';'.
            /// </summary>
            public IEnumerable<Point> Points
            {
                get
                {
                    return StringToPoints(SheetField.OutputValue);
                }
                set
                {
                    SheetField.OutputValue = PointsToString(value);
                }
            }

            public SignatureBindable(SheetFieldSignatureBox sheetField) : base(sheetField)
            {
            }

            public static IEnumerable<Point> StringToPoints(string value)
            {
                // A null or empty value means no signature and gives an empty list.
                if (string.IsNullOrEmpty(value))
                {
                    return new List<Point>();
                }

                // Each pair is split at its first comma. For example, "10,20;11,21" gives (10,20)
                // and (11,21).
                return value.Split(';').ToList().Select(x => new Point(double.Parse(x.Substring(0, x.IndexOf(","))), double.Parse(x.Substring(x.IndexOf(",") + 1, x.Length - x.IndexOf(",") - 1)))).ToList();
            }

            public static string PointsToString(IEnumerable<Point> points)
            {
                // Points are rounded first, so nearby points can become equal and be merged by the
                // loop below.
                var roundedPoints = points.Select(x => x.Round()).ToList();

                // A consecutive repeat of the same rounded point is dropped, but Point.Zero is
                // kept every time it appears. Because lastPoint starts at Point.Zero, the first
                // point is always kept.
                List<Point> noNullLines = new List<Point>();
                Point lastPoint = Point.Zero;
                foreach (var point in roundedPoints)
                {
                    if (!point.Equals(lastPoint) || point.Equals(Point.Zero))
                    {
                        noNullLines.Add(point);
                        lastPoint = point;
                    }
                }
                // For example, (1.4,2.6), (1.2,3.0), (0,0), (0,0), (5,5) round to (1,3), (1,3),
                // (0,0), (0,0), (5,5). After the repeat is dropped, this gives "1,3;0,0;0,0;5,5".
                return string.Join(";", noNullLines.Select(x => $"{x.X},{x.Y}"));
            }
        }
    }
}
