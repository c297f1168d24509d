/*
 * Steps a check-in flow through the parent checklist's ListActionItems one item at a time: sheets,
 * photo capture, treatment and payment plan signing, and payment. SetPageForAction is the one path
 * for changing the current item. It sets ItemCur, clears validation, rebuilds the field wrappers
 * for sheet items and fires OnSheetSet. The Previous and Next commands move by index in the parent
 * list and push a separate payment page when they land on a payment item; Next also validates
 * first and pops this page after the last item. The nested wrapper classes expose each sheet field
 * type through bindable properties that read and write the field's OutputValue directly, so user
 * edits land in the sheet objects themselves.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls.RadioGroupSheet;
using PritaVia.Shared.Pages.Common;
using RenneRen;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Patient
{
	[Base.XamPageAttribute(XamPageName.SheetVM, false)]
	public class SheetVM : ViewModelBase
  {
    /// <summary>
    /// Supplies the ordered ListActionItems used for position, progress and navigation, and
    /// receives first name, last name and birthdate edits from text boxes. Only the two-argument
    /// constructor sets it; the parameterless constructor leaves it null.
    /// </summary>
    private readonly CheckinChecklistVM _parentVM;
    /// <summary>
    /// Invoked at the end of every SetPageForAction, after ItemCur and the field list are updated;
    /// a null value is skipped.
    /// </summary>
    public Action OnSheetSet;
    /// <summary>
    /// The listed names are the values computed from ItemCur, which change whenever the current
    /// item changes.
    /// </summary>
    [ODBindableProperty(new string[]
		{
			"Header",
			nameof(ProgressText),
			nameof(IsFirstItem),
			nameof(IsLastItem),
			nameof(PhotoSource),
			nameof(IsSheetPage),
			nameof(IsPhotoValid),
			nameof(SelectedItemTP),
			nameof(SelectedItemPP)
		})]
    public ActionItem ItemCur
    {
      get
      {
        return GetBindableProperty(() => ItemCur, null);
      }
      set
      {
        SetBindableProperty(() => ItemCur, value);
      }
    }

    public TreatmentPlanX SelectedItemTP
    {
      get
      {
        // Yields the tag only for TreatmentPlan items; the as-cast also gives null if the tag
        // holds another type.
        return ItemCur.ActionType != CheckinActionType.TreatmentPlan ? null : ItemCur.Tag as TreatmentPlanX;
      }
    }

    public PaymentPlanX SelectedItemPP
    {
      get
      {
        return ItemCur.ActionType != CheckinActionType.PaymentPlan ? null : ItemCur.Tag as PaymentPlanX;
      }
    }

    /// <summary>
    /// Rebuilt only when a Sheet item becomes current; moving to a non-sheet item leaves the
    /// previous sheet's wrappers in place.
    /// </summary>
    public List<SheetFieldBindable> ListSheetFieldBindables
    {
      get
      {
        return GetBindableProperty(() => ListSheetFieldBindables, new List<SheetFieldBindable>());
      }
      set
      {
        SetBindableProperty(() => ListSheetFieldBindables, value);
      }
    }

    public string ProgressText
    {
      get
      {
        // One-based position over the total: the third of five items shows "3/5". An item missing
        // from the list gives IndexOf -1, so "0/5".
        return $"{_parentVM.ListActionItems.IndexOf(ItemCur) + 1}/{_parentVM.ListActionItems.Count}";
      }
    }

    public bool IsFirstItem
    {
      get
      {
        return _parentVM.ListActionItems.IndexOf(ItemCur) == 0;
      }
    }

    public bool IsLastItem
    {
      get
      {
        // With a single item, IsFirstItem and IsLastItem are both true.
        return _parentVM.ListActionItems.IndexOf(ItemCur) == _parentVM.ListActionItems.Count - 1;
      }
    }

    public bool IsPhotoValid
    {
      get
      {
        // TakePhotoCommand clears IsActionNeeded and RemovePhotoCommand sets it, so this tracks
        // whether a photo is held.
        return !ItemCur.IsActionNeeded;
      }
    }

    public bool IsSheetPage
    {
      get
      {
        return ItemCur.ActionType == CheckinActionType.Sheet;
      }
    }

    public ImageSource PhotoSource
    {
      get
      {
        // Falls back to the placeholder image embedded in the assembly that holds ViewModelBase
        // unless the item is an image capture whose tag is a MediaFile.
        if (ItemCur.ActionType != CheckinActionType.ImageCapture || ItemCur.Tag == null || !(ItemCur.Tag is MediaFile))
        {
          return ImageSource.FromResource($"{nameof(PritaVia)}.{nameof(Base)}.Resources.ic_no_photo_256pt.png", Assembly.GetAssembly(typeof(ViewModelBase)));
        }
        // ItemCur is read inside the factory, so the stream comes from whatever photo the current
        // item holds when the image actually loads.
        return ImageSource.FromStream(() =>
        {
          return ItemCur.GetTag<MediaFile>().GetStream();
        });
      }
    }

    /// <summary>
    /// Leaves _parentVM null and ItemCur unset, so the position-based members and commands cannot
    /// run on an instance built this way.
    /// </summary>
    public SheetVM()
    {
    }

    public SheetVM(CheckinChecklistVM parentVM, ActionItem itemCur)
    {
      _parentVM = parentVM;
      // Goes through the same path as navigation so the first item gets its field list and the
      // OnSheetSet call.
      SetPageForAction(itemCur);
    }

    public override async Task OnPagePopped()
    {
      if (IsSheetPage)
      {
        // Leaving a sheet page records its state from validation, so backing out of an unfinished
        // sheet keeps it flagged as needing action.
        ItemCur.IsActionNeeded = !Validate();
      }
      // Drops the parent's reference to this view model once the page is gone.
      _parentVM.SheetVM = null;
      NavigationManager.Inst.SetIsGestureEnabled(true);
    }

    public IAsyncCommand PreviousCommand
    {
      get
      {
        return SetCommandReentranceBlockAsync(() => PreviousCommand, async () =>
        {
          if (IsFirstItem)
          {
            return;
          }
          await ShowLoadingPage("Loading...");
          // Going back does not validate the current sheet or change its IsActionNeeded.
          ActionItem previous = _parentVM.ListActionItems[_parentVM.ListActionItems.IndexOf(ItemCur) - 1];
          SetPageForAction(previous);
          // Payment items have no content on this page: a payment page for the patient in the tag
          // is pushed, and the item counts as done once PushAsync returns.
          if (previous.ActionType == CheckinActionType.Payment)
          {
            await NavigationManager.Inst.PushAsync(new PatientPaymentPage(previous.GetTag<PatientX>().PatNum), false);
            previous.IsActionNeeded = false;
          }
          await HideLoadingPage();
        });
      }
    }

    public IAsyncCommand NextCommand
    {
      get
      {
        return SetCommandReentranceBlockAsync(() => NextCommand, async () =>
        {
          await NextActionItem();
        });
      }
    }

    public IAsyncCommand TakePhotoCommand
    {
      get
      {
        return SetCommandReentranceBlockAsync(() => TakePhotoCommand, async () =>
        {
          if (!await PermissionIsGranted<Permissions.Camera>(true, true))
            return;

          // Front camera, small photo size and compression quality 90.
          StoreCameraMediaOptions storeCameraMediaOptions = new StoreCameraMediaOptions()
          {
            DefaultCamera = CameraDevice.Front,
            CompressionQuality = 90,
            PhotoSize = PhotoSize.Small
          };
          // Stays null when the permission exception is caught; a null result leaves the current
          // item untouched.
          MediaFile photo = null;
          try
          {
            photo = await CrossMedia.Current.TakePhotoAsync(storeCameraMediaOptions);
          }
          catch (MediaPermissionException)
          {
            await DisplayAlert("Permissions Needed",
                    "Go to the settings menu on this device and allow this app to access the camera", "Cancel");
          }
          if (photo != null)
          {
            // Any earlier photo is disposed before the new one replaces it, so only one MediaFile
            // is held per item.
            if (ItemCur.Tag != null)
            {
              ItemCur.GetTag<MediaFile>().Dispose();
              ItemCur.Tag = null;
            }
            ItemCur.Tag = photo;
            ItemCur.IsActionNeeded = false;
            // Raising ItemCur refreshes the photo and its validity flag on screen.
            UpdateProperties();
          }
        });
      }
    }

    public IAsyncCommand RemovePhotoCommand
    {
      get
      {
        return SetCommand(() => RemovePhotoCommand, () =>
        {
          if (ItemCur.Tag != null)
          {
            ItemCur.GetTag<MediaFile>().Dispose();
            ItemCur.Tag = null;
          }
          // Marks the item as needing action even when no photo was held.
          ItemCur.IsActionNeeded = true;
          UpdateProperties();
        });
      }
    }

    public IAsyncCommand<TreatmentPlanX> SignTreatmentPlan
    {
      get
      {
        return SetCommandReentranceBlockAsync(() => SignTreatmentPlan, async (TreatmentPlanX treatPlan) =>
        {
          // The patient signs first, and the rest runs only inside that callback. For plans with
          // HasPracticeSig, a second box asks for the practice signature; if that call returns
          // false, a warning is shown and neither signature is stored, so the item still needs
          // action.
          await ViewManager.ShowSignatureBox(async delegate (string signaturePatient)
          {
            // Stays empty for plans that do not ask for a practice signature.
            string signaturePractice = "";
            if (treatPlan.HasPracticeSig && !(await ViewManager.ShowSignatureBox(async delegate (string sigPractice)
            {
              signaturePractice = sigPractice;
            }, "Practice Signature...")))
            {
              Injection.Resolve<IToast>().ShowToastWarning("Practice signature required.", ToastLength.Long);
              return;
            }
            treatPlan.SignaturePractice = signaturePractice;
            treatPlan.SignaturePatient = signaturePatient;
            ItemCur.IsActionNeeded = false;
            Injection.Resolve<IToast>().ShowToastSuccess("Treatment Plan Signed.", ToastLength.Long);
            // Signing advances to the next item; the bool result of NextActionItem is not used.
            await NextActionItem();
          }, "Patient Signature...");
        });
      }
    }

    public IAsyncCommand<PaymentPlanX> SignPaymentPlan
    {
      get
      {
        return SetCommandReentranceBlockAsync(() => SignPaymentPlan, async (PaymentPlanX paymentPlan) =>
        {
          // Payment plans take only the patient signature.
          await ViewManager.ShowSignatureBox(async delegate (string signaturePatient)
          {
            paymentPlan.SignaturePat = signaturePatient;
            ItemCur.IsActionNeeded = false;
            Injection.Resolve<IToast>().ShowToastSuccess("Successfully signed Payment Plan.", ToastLength.Long);
            await NextActionItem();
          }, "Patient Signature...");
        });
      }
    }

    //Helpers
    private async Task<bool> NextActionItem()
    {
      // On failed validation the page stays on the current item.
      if (!Validate())
      {
        return false;
      }
      // A sheet is marked done only after it passes validation.
      if (IsSheetPage)
      {
        ItemCur.IsActionNeeded = false;
      }
      // Returns false here as well as on failed validation, so true means only that another item
      // became current.
      if (IsLastItem)
      {
        await NavigationManager.Inst.PopAsync(null);
        return false;
      }
      await ShowLoadingPage("Loading...");
      ActionItem actionItemNext = _parentVM.ListActionItems[_parentVM.ListActionItems.IndexOf(ItemCur) + 1];
      SetPageForAction(actionItemNext);
      // Same payment handling as PreviousCommand: push the patient payment page, then mark the
      // item done.
      if (actionItemNext.ActionType == CheckinActionType.Payment)
      {
        await NavigationManager.Inst.PushAsync(new PatientPaymentPage(actionItemNext.GetTag<PatientX>().PatNum), false);
        actionItemNext.IsActionNeeded = false;
      }
      await HideLoadingPage();
      return true;
    }

    public void UpdateProperties()
    {
      // Raises only ItemCur; the values computed from it are the ones named in its attribute.
      RaisePropertyChanged(() => ItemCur);
    }

    private void SetPageForAction(ActionItem itemCur)
    {
      // Must come first because IsSheetPage and the sheet tag below read ItemCur.
      ItemCur = itemCur;
      // Drops validation state left by the previous item before the new one is shown.
      ClearValidation();
      if (IsSheetPage)
      {
        ListSheetFieldBindables = (from x in itemCur.GetTag<SheetX>().ListSheetFields
                                   select GetBindableFromSheetField(x)).ToList();
      }
      // Copied to a local so the delegate that is null-checked is the same one invoked.
      Action onSheetSet = OnSheetSet;
      if (onSheetSet == null)
      {
        return;
      }
      onSheetSet();
    }

    /// <summary>
    /// Tests run in order and the first match wins. A single SheetFieldRadioButton becomes a
    /// CheckBoxBindable, and unmatched field types get the plain base wrapper with no editing
    /// properties.
    /// </summary>
    private SheetFieldBindable GetBindableFromSheetField(SheetFieldAbs sheetField)
    {
      if (sheetField is SheetFieldRadioButtonGroup)
      {
        return new RadioGroupBindable((SheetFieldRadioButtonGroup)sheetField);
      }
      if (sheetField is SheetFieldRadioButton)
      {
        return new CheckBoxBindable((SheetFieldRadioButton)sheetField);
      }
      if (sheetField is SheetFieldCheckBoxGroup)
      {
        return new CheckBoxGroupBindable((SheetFieldCheckBoxGroup)sheetField);
      }
      if (sheetField is SheetFieldCheckBox)
      {
        return new CheckBoxBindable((SheetFieldCheckBox)sheetField);
      }
      if (sheetField is SheetFieldTextBox)
      {
        return new TextBoxBindable((SheetFieldTextBox)sheetField, _parentVM);
      }
      if (sheetField is SheetFieldTextArea)
      {
        return new TextAreaBindable((SheetFieldTextArea)sheetField);
      }
      if (sheetField is SheetFieldComboBox)
      {
        return new ComboBoxBindable((SheetFieldComboBox)sheetField);
      }
      if (sheetField is SheetFieldSignatureBox)
      {
        return new SignatureBindable((SheetFieldSignatureBox)sheetField);
      }
      if (sheetField is SheetFieldMedInputGroup)
      {
        return new MedInputGroupBindable((SheetFieldMedInputGroup)sheetField);
      }
      return new SheetFieldBindable(sheetField);
    }

    /// <summary>
    /// Holds the sheet field; subclasses expose its OutputValue in a form a control can bind to.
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
      public RadioButtonBindable(SheetFieldRadioButton sheetField)
        : base(sheetField)
      {
      }

      /// <summary>
      /// Builds a new control on every conversion, selected when OutputValue is "X". Its
      /// PropertyChanged handler writes "X" or "" back on any property change. RadioGroupBindable
      /// caches the result, so each button gets one control.
      /// </summary>
      public static implicit operator OdRadioButton(RadioButtonBindable radioButtonVM)
      {
        SheetFieldRadioButton sheetFieldRadio = (SheetFieldRadioButton)radioButtonVM.SheetField;
        OdRadioButton radioButton = new OdRadioButton
        {
          Name = sheetFieldRadio.RadioButtonName,
          IsSelected = (sheetFieldRadio.OutputValue == "X")
        };
        radioButton.PropertyChanged += (sender, e) =>
        {
          OdRadioButton senderRadio = (OdRadioButton)sender;
          sheetFieldRadio.OutputValue = (senderRadio.IsSelected ? "X" : "");
        };
        return radioButton;
      }
    }

    public class CheckBoxBindable : SheetFieldBindable
    {
      public bool IsChecked
      {
        get
        {
          // Only "X" counts as checked; the setter stores "X" or "", so any other stored value
          // reads as unchecked.
          return SheetField.OutputValue == "X";
        }
        set
        {
          SheetField.OutputValue = (value ? "X" : "");
          RaisePropertyChanged(() => IsChecked);
        }
      }

      public CheckBoxBindable(SheetFieldCheckBox sheetField)
        : base(sheetField)
      {
      }

      /// <summary>
      /// Lone radio buttons reuse the checkbox encoding of "X" for selected.
      /// </summary>
      public CheckBoxBindable(SheetFieldRadioButton sheetField)
        : base(sheetField)
      {
      }
    }

    public class TextBoxBindable : SheetFieldBindable
    {
      /// <summary>
      /// Null for the wrappers used in medication rows, so their edits are not forwarded anywhere.
      /// </summary>
      private CheckinChecklistVM _parentChecklistVM;//For populating patient info

      public bool CanUserEdit
      {
        get
        {
          SheetFieldTextBox curField = (SheetFieldTextBox)SheetField;
          // Name, birthdate and tooth number fields are not editable by the user.
          return !curField.IsFirstName && !curField.IsLastName && !curField.IsBirthdateField && !curField.IsToothNumField;
        }
      }

      public DateTime SelectedDate
      {
        get
        {
          // A birthdate is stored as a tick count in OutputValue. The getter falls back to the
          // current time when the field is not a birthdate, is empty, or is not a valid long.
          if (((SheetFieldTextBox)SheetField).IsBirthdateField
            && !string.IsNullOrEmpty(SheetField.OutputValue)
            && long.TryParse(SheetField.OutputValue, out long longResult))
          {
            return new DateTime(longResult);
          }
          return DateTime.Now;
        }
        set
        {
          if (((SheetFieldTextBox)SheetField).IsBirthdateField)
          {
            // The setter does not write OutputValue itself; it only passes the date to the parent,
            // if any, and raises the change.
            _parentChecklistVM?.SetBirthdate(value);
          }
          RaisePropertyChanged(() => SelectedDate);
        }
      }

      public string EnteredText
      {
        get
        {
          return SheetField.OutputValue;
        }
        set
        {
          // The field is written first, then a first or last name is also forwarded to the parent
          // checklist.
          SheetField.OutputValue = value;
          SheetFieldTextBox curField = (SheetFieldTextBox)SheetField;
          if (curField.IsFirstName)
          {
            _parentChecklistVM?.SetFName(value);
          }
          else if (curField.IsLastName)
          {
            _parentChecklistVM?.SetLName(value);
          }
          RaisePropertyChanged(() => EnteredText);
        }
      }

      public TextBoxBindable(SheetFieldTextBox sheetField, CheckinChecklistVM parent = null)
        : base(sheetField)
      {
        _parentChecklistVM = parent;
      }
    }

    public class TextAreaBindable : SheetFieldBindable
    {
      public TextAreaBindable(SheetFieldTextArea sheetField)
        : base(sheetField)
      {
      }
    }

    public class ComboBoxBindable : SheetFieldBindable
    {
      public string SelectedComboItem
      {
        get
        {
          // OutputValue holds the selected option, a ';', then the remaining options joined by
          // '|'; the getter returns the text before the ';'.
          return SheetField.OutputValue.IsNullOrEmpty() ? "" : SheetField.OutputValue.Substring(0, SheetField.OutputValue.IndexOf(';'));
        }
        set
        {
          // ListOptions builds a new list on each read, so Remove does not touch FieldValue. With
          // FieldValue "A|B|C" and value "B", OutputValue becomes "B;" then "B;A|C|", trimmed to
          // "B;A|C".
          List<string> teethPreSelected = ListOptions;
          teethPreSelected.Remove(value);
          SheetField.OutputValue = value + ";";
          foreach (string curTooth in teethPreSelected)
          {
            SheetFieldAbs obj = SheetField;
            obj.OutputValue += curTooth + '|';
          }
          SheetField.OutputValue = SheetField.OutputValue.TrimEnd(new char[]
          {
            '|'
          });
        }
      }

      public List<string> ListOptions
      {
        get
        {
          // A FieldValue of ";A|B|C;" loses its outer semicolons and splits into A, B and C.
          return SheetField.FieldValue.Trim(new char[] { ';' }).Split(new char[] { '|' }).ToList();
        }
      }

      public ComboBoxBindable(SheetFieldComboBox sheetField)
        : base(sheetField)
      {
        // Runs the setter with "", which matches no option, so any existing OutputValue is
        // replaced by ';' followed by all the options, as in ";A|B|C".
        SelectedComboItem = "";
      }
    }

    public class SignatureBindable : SheetFieldBindable
    {
      public IEnumerable<Point> Points
      {
        get
        {
          // The signature strokes are kept as a string in OutputValue; SignatureHelper converts in
          // both directions.
          return SignatureHelper.StringToPoints(SheetField.OutputValue);
        }
        set
        {
          SheetField.OutputValue = SignatureHelper.PointsToString(value);
        }
      }

      public SignatureBindable(SheetFieldSignatureBox sheetField)
          : base(sheetField)
      {
      }
    }

    public class RadioGroupBindable : SheetFieldBindable
    {
      /// <summary>
      /// Cached so each binding read returns the same controls, along with the write-back handlers
      /// attached to them.
      /// </summary>
      private List<OdRadioButton> _listRadioButtons;

      public List<OdRadioButton> ListRadioButtons
      {
        get
        {
          if (_listRadioButtons == null)
          {
            // The cast runs the implicit operator on RadioButtonBindable, creating each control
            // and its handler.
            _listRadioButtons = (from x in ListRadioButtonVMs
                                 select (OdRadioButton)x).ToList();
          }
          return _listRadioButtons;
        }
      }

      public string Header
      {
        get
        {
          return SheetField.UiLabel;
        }
      }

      public List<RadioButtonBindable> ListRadioButtonVMs { get; set; } = new List<RadioButtonBindable>();

      public RadioGroupBindable(SheetFieldRadioButtonGroup sheetField)
        : base(sheetField)
      {
        // One wrapper per button in the group, in the group's order.
        sheetField.ListRadioButtons.ForEach(delegate (SheetFieldRadioButton x)
        {
          ListRadioButtonVMs.Add(new RadioButtonBindable(x));
        });
      }
    }

    public class CheckBoxGroupBindable : SheetFieldBindable
    {
      public List<CheckBoxBindable> ListCheckBoxVMs { get; set; } = new List<CheckBoxBindable>();

      public CheckBoxGroupBindable(SheetFieldCheckBoxGroup sheetField)
        : base(sheetField)
      {
        // One checkbox wrapper per box in the group, in the group's order.
        sheetField.ListCheckBoxes.ForEach(delegate (SheetFieldCheckBox x)
        {
          ListCheckBoxVMs.Add(new CheckBoxBindable(x));
        });
      }
    }

    public class MedInputGroupBindable : SheetFieldBindable
    {
      public List<MedInputRowItem> ListRowItems { get; set; } = new List<MedInputRowItem>();

      public List<MedInputRowItem> ListVisibleRowItems
      {
        get
        {
          // A row shows only while its medication text is non-empty; clearing the text hides the
          // row rather than removing it.
          return ListRowItems.FindAll((MedInputRowItem x) => !string.IsNullOrEmpty(x.InputMedTextBox.EnteredText));
        }
      }

      public bool HasNewMeds
      {
        get
        {
          return ListVisibleNewItems.Count > 0;
        }
      }

      public bool HasExistingMeds
      {
        get
        {
          return ListVisibleExistingItems.Count > 0;
        }
      }

      public bool CanAddMed
      {
        get
        {
          // The rows form a fixed pool built at construction, so adding is possible only while
          // some row is still empty.
          return ListRowItems.Any((MedInputRowItem x) => string.IsNullOrEmpty(x.InputMedTextBox.EnteredText));
        }
      }

      public List<MedInputRowItem> ListVisibleNewItems
      {
        get
        {
          return ListVisibleRowItems.FindAll((MedInputRowItem x) => x.IsNew);
        }
      }

      public List<MedInputRowItem> ListVisibleExistingItems
      {
        get
        {
          return ListVisibleRowItems.FindAll((MedInputRowItem x) => !x.IsNew);
        }
      }

      public MedInputGroupBindable(SheetFieldMedInputGroup sheetField)
        : base(sheetField)
      {
        foreach (SheetFieldTextBox inputMed in sheetField.ListMedications)
        {
          // Pairs each medication box with its status box by name: "inputMed3" looks for a
          // checkbox named "checkMed3".
          SheetFieldCheckBox checkMed = sheetField.ListMedStatus.FirstOrDefault((SheetFieldCheckBox y) => inputMed.FieldName.Replace("inputMed", "checkMed") == y.FieldName);
          ListRowItems.Add(new MedInputRowItem(inputMed, checkMed, this));
        }
      }

      public IAsyncCommand AddNewMedCommand
      {
        get
        {
          return SetCommandReentranceBlockAsync(() => AddNewMedCommand, async () =>
          {
            if (!CanAddMed)
            {
              return;
            }
            string response = await NavigationManager.Inst.ShowInputBox("Enter Medication Name", InputBoxMode.Default, "");
            if (string.IsNullOrWhiteSpace(response))
            {
              return;
            }
            // Fills the first empty row; the CanAddMed check above means one existed when the
            // command started.
            ListRowItems.FirstOrDefault((MedInputRowItem x) => string.IsNullOrEmpty(x.InputMedTextBox.EnteredText)).InputMedTextBox.EnteredText = response;
            Refresh();
          });
        }
      }

      /// <summary>
      /// Raises change for the computed row lists and flags, which have no setters of their own.
      /// </summary>
      public void Refresh()
      {
        OnPropertyChanged("HasNewMeds");
        OnPropertyChanged("CanAddMed");
        OnPropertyChanged("ListVisibleRowItems");
        OnPropertyChanged("ListVisibleNewItems");
        OnPropertyChanged("ListVisibleExistingItems");
      }
    }

    public class MedInputRowItem : ExtendedBindableObject
    {
      /// <summary>
      /// Lets the row commands refresh the group's computed lists after an edit.
      /// </summary>
      public MedInputGroupBindable Parent;

      public MedInputCheckBoxBindable CheckMedStatus { get; set; }
      public MedInputTextBoxBindable InputMedTextBox { get; set; }

      public bool IsNew { get; set; }

      public MedInputRowItem(SheetFieldTextBox sheetFieldInputMed, SheetFieldCheckBox sheetFieldCheckMed, MedInputGroupBindable parent)
      {
        // Fixed at construction: a row is new when its field had no FieldValue.
        IsNew = sheetFieldInputMed.FieldValue.IsNullOrEmpty();
        Parent = parent;
        if (sheetFieldCheckMed != null)
        {
          CheckMedStatus = new MedInputCheckBoxBindable(sheetFieldCheckMed, true);
        }
        else
        {
          // With no matching status checkbox, a blank field with IsVisible false takes the status
          // writes.
          CheckMedStatus = new MedInputCheckBoxBindable(new SheetFieldCheckBox(), false);
        }
        InputMedTextBox = new MedInputTextBoxBindable(sheetFieldInputMed);
      }

      public IAsyncCommand RemoveCommand
      {
        get
        {
          return SetCommand(() => RemoveCommand, delegate
          {
            // Clearing the text returns the row to the empty pool and hides it.
            InputMedTextBox.EnteredText = "";
            Parent.Refresh();
          });
        }
      }

      public IAsyncCommand RenameMedication
      {
        get
        {
          return SetCommandReentranceBlockAsync(() => RenameMedication, async delegate
          {
            string response = await NavigationManager.Inst.ShowInputBox("Enter Medication Name", InputBoxMode.Default, InputMedTextBox.EnteredText);
            // A blank or whitespace answer keeps the current name.
            if (string.IsNullOrWhiteSpace(response))
            {
              return;
            }
            InputMedTextBox.EnteredText = response;
            Parent.Refresh();
          });
        }
      }
    }

    public class MedInputCheckBoxBindable : SheetVM.CheckBoxBindable
    {
      /// <summary>
      /// Set once in the constructor and never raised as a change.
      /// </summary>
      public bool IsVisible { get; set; }

      public bool IsMarkedNoLongerTaking
      {
        get
        {
          return IsChecked;
        }
        set
        {
          IsChecked = value;
        }
      }

      public MedInputCheckBoxBindable(SheetFieldCheckBox sheetField, bool isCheckVisible)
        : base(sheetField)
      {
        IsVisible = isCheckVisible;
        // Writing the current state back stores "X" or "", so any other stored value becomes "".
        IsMarkedNoLongerTaking = sheetField.OutputValue == "X";
      }
    }

    public class MedInputTextBoxBindable : TextBoxBindable
    {
      public MedInputTextBoxBindable(SheetFieldTextBox sheetField)
        : base(sheetField, null)
      {
        new PritaViaResourceDictionary();
        // Goes through the EnteredText setter, which also writes OutputValue; a null or empty
        // output is stored as "".
        if (sheetField.OutputValue.IsNullOrEmpty())
        {
          EnteredText = "";
          return;
        }
        EnteredText = sheetField.OutputValue;
      }
    }
  }
}
