/*
 * Defines sheet field types: an abstract base with keys, label, name, value, output and flags;
 * group types that hold lists of child fields; and single-field types. Each class derived straight
 * from SheetFieldAbs overrides OutputValue, and the two group types also override UiLabel, but
 * every override only calls the base accessor, so all values live in the base storage.
 * SheetFieldTextBox adds case-insensitive tests on FieldName. FieldValue is virtual, yet no class
 * here overrides it.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace RenneRen
{
    //Simple Types
    public abstract class SheetFieldAbs : XamModel
    {
        public long SheetFieldNum { get; set; }

        public long SheetNum { get; set; }
        
        /// <summary>
        /// UiLabel, FieldValue and OutputValue are virtual so subclasses may replace them; the
        /// overrides below keep the base behavior.
        /// </summary>
        public virtual string UiLabel { get; set; }
        public string FieldName { get; set; }
        public virtual string FieldValue { get; set; }
        
        public virtual string OutputValue { get; set; }
        public bool IsRequired { get; set; }
        public bool IsLocked { get; set; }
        /// <summary>
        /// Stored only; nothing in these types sorts by TabOrder or checks IsRequired and IsLocked.
        /// </summary>
        public int TabOrder { get; set; }
    }

    //Groups
    public class SheetFieldCheckBoxGroup : SheetFieldAbs
    {
        /// <summary>
        /// Has no initializer, so the list is null until assigned; code reading it must check
        /// before iterating.
        /// </summary>
        public List<SheetFieldCheckBox> ListCheckBoxes { get; set; }
        public override string UiLabel { get => base.UiLabel; set => base.UiLabel = value; }
        public override string OutputValue { get => base.OutputValue; set => base.OutputValue = value; }
    }

    public class SheetFieldRadioButtonGroup : SheetFieldAbs
    {
        /// <summary>
        /// Null until assigned, like ListCheckBoxes.
        /// </summary>
        public List<SheetFieldRadioButton> ListRadioButtons { get; set; }
        public override string UiLabel { get => base.UiLabel; set => base.UiLabel = value; }
        public override string OutputValue { get => base.OutputValue; set => base.OutputValue = value; }
    }

    public class SheetFieldRadioButton : SheetFieldAbs
    {
        public string RadioButtonName { get; set; }
        public override string OutputValue { get => base.OutputValue; set => base.OutputValue = value; }
    }

    //Special Types
    public class SheetFieldMedInputGroup : SheetFieldAbs
    {
        /// <summary>
        /// Two independent lists; nothing here ties their entries or counts together.
        /// </summary>
        public List<SheetFieldTextBox> ListMedications { get; set; }
        public List<SheetFieldCheckBox> ListMedStatus { get; set; }
        public override string OutputValue { get => base.OutputValue; set => base.OutputValue = value; }
    }

    //Normal SheetFields
    public class SheetFieldCheckBox : SheetFieldAbs
    {
        public override string OutputValue { get => base.OutputValue; set => base.OutputValue = value; }
    }

    public class SheetFieldTextArea : SheetFieldAbs
    {
        public override string OutputValue { get => base.OutputValue; set => base.OutputValue = value; }
    }

    public class SheetFieldTextBox : SheetFieldAbs
    {
        /// <summary>
        /// Returns true if FieldName is ("BDate" or "Birthdate").
        /// </summary>
        public bool IsBirthdateField
        {
            get
            {
                // The ?. turns a null FieldName into a null comparison, so the result is false
                // rather than an exception; ToLower makes the match case-insensitive, e.g. "BDate"
                // and "Birthdate" both match.
                return (FieldName?.ToLower() == "bdate" || FieldName?.ToLower() == "birthdate");
            }
        }

        /// <summary>
        /// Returns true if FieldName == "fname"
        /// </summary>
        public bool IsFirstName
        {
            get
            {
                // Same null-safe, case-insensitive test as IsBirthdateField, e.g. "FName" matches.
                return FieldName?.ToLower() == "fname";
            }
        }

        /// <summary>
        /// Returns true if FieldName == "lname"
        /// </summary>
        public bool IsLastName
        {
            get
            {
                return FieldName?.ToLower() == "lname";
            }
        }

        /// <summary>
        /// Returns true if FieldName == "toothnum"
        /// </summary>
        public bool IsToothNumField
        {
            get
            {
                return FieldName?.ToLower() == "toothnum";
            }
        }

        public override string OutputValue { get => base.OutputValue; set => base.OutputValue = value; }
    }

    public class SheetFieldComboBox : SheetFieldAbs
    {
        public override string OutputValue { get => base.OutputValue; set => base.OutputValue = value; }
    }

    public class SheetFieldHeader : SheetFieldAbs
    {
        public override string OutputValue { get => base.OutputValue; set => base.OutputValue = value; }
    }

    public class SheetFieldStaticText : SheetFieldAbs
    {
        public override string OutputValue { get => base.OutputValue; set => base.OutputValue = value; }
    }

    /// <summary>
    /// Adds nothing and reuses the OutputValue override of SheetFieldStaticText, so the two differ
    /// only by type.
    /// </summary>
    public class SheetFieldOutputText : SheetFieldStaticText
    {

    }

    public class SheetFieldSignatureBox : SheetFieldAbs
    {
        public override string OutputValue { get => base.OutputValue; set => base.OutputValue = value; }
    }
}
