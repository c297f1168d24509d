/*
 * Defines the kinds of form-sheet field, which share one abstract base holding keys, label, name,
 * value, output, the required and locked flags, and tab order. Radio button groups and medication
 * input groups nest child fields in lists. Every override of UiLabel or OutputValue here only
 * forwards to the base, so every kind stores its values the same way. The text box adds name-based
 * checks for birthdate, first and last name, and tooth number.
 */
using System.Collections.Generic;

namespace RenneRen
{
    /// <summary>
    /// SheetX holds these as List&lt;SheetFieldAbs&gt;, so XamConvert writes each field's concrete
    /// type name into the JSON. Its binder resolves only types from XamConvert's assembly, so any
    /// new field kind must be defined there.
    /// </summary>
    public abstract class SheetFieldAbs : XamModel
    {
        public long SheetFieldNum { get; set; }
        public long SheetNum { get; set; }
        public virtual string UiLabel { get; set; }
        public string FieldName { get; set; }
        public virtual string FieldValue { get; set; }
        public virtual string OutputValue { get; set; }
        public bool IsRequired { get; set; }
        public bool IsLocked { get; set; }
        public int TabOrder { get; set; }
    }

    public class SheetFieldRadioButtonGroup : SheetFieldAbs
    {
        /// <summary>
        /// Has no initializer, so it stays null until it is set or deserialized.
        /// </summary>
        public List<SheetFieldRadioButton> ListRadioButtons { get; set; }

        public override string UiLabel
        {
            get { return base.UiLabel; }
            set { base.UiLabel = value; }
        }

        public override string OutputValue
        {
            get { return base.OutputValue; }
            set { base.OutputValue = value; }
        }
    }

    public class SheetFieldRadioButton : SheetFieldAbs
    {
        public string RadioButtonName { get; set; }

        public override string OutputValue
        {
            get { return base.OutputValue; }
            set { base.OutputValue = value; }
        }
    }

    public class SheetFieldMedInputGroup : SheetFieldAbs
    {
        /// <summary>
        /// Each medication row is a full text box field; like ListRadioButtons, it starts as null.
        /// </summary>
        public List<SheetFieldTextBox> ListMedications { get; set; }

        public override string OutputValue
        {
            get { return base.OutputValue; }
            set { base.OutputValue = value; }
        }
    }

    public class SheetFieldCheckBox : SheetFieldAbs
    {
        public override string OutputValue
        {
            get { return base.OutputValue; }
            set { base.OutputValue = value; }
        }
    }

    public class SheetFieldTextArea : SheetFieldAbs
    {
        public override string OutputValue
        {
            get { return base.OutputValue; }
            set { base.OutputValue = value; }
        }
    }

    public class SheetFieldTextBox : SheetFieldAbs
    {
        /// <summary>
        /// Compares names case-insensitively by lowercasing them, so "BDate" and "Birthdate" both
        /// match. A null FieldName gives false, since null never equals either literal.
        /// </summary>
        public bool IsBirthdateField => FieldName?.ToLower() == "bdate" || FieldName?.ToLower() == "birthdate";

        /// <summary>
        /// Same lowercased exact match, so "FName" matches but "first_name" does not.
        /// </summary>
        public bool IsFirstName => FieldName?.ToLower() == "fname";

        public bool IsLastName => FieldName?.ToLower() == "lname";

        public bool IsToothNumField => FieldName?.ToLower() == "toothnum";

        public override string OutputValue
        {
            get { return base.OutputValue; }
            set { base.OutputValue = value; }
        }
    }

    public class SheetFieldComboBox : SheetFieldAbs
    {
        public override string OutputValue
        {
            get { return base.OutputValue; }
            set { base.OutputValue = value; }
        }
    }

    public class SheetFieldHeader : SheetFieldAbs
    {
        public override string OutputValue
        {
            get { return base.OutputValue; }
            set { base.OutputValue = value; }
        }
    }

    public class SheetFieldStaticText : SheetFieldAbs
    {
        public override string OutputValue
        {
            get { return base.OutputValue; }
            set { base.OutputValue = value; }
        }
    }

    /// <summary>
    /// Adds nothing to StaticText; in JSON only its written type name tells the two apart.
    /// </summary>
    public class SheetFieldOutputText : SheetFieldStaticText
    {
    }

    public class SheetFieldSignatureBox : SheetFieldAbs
    {
        public override string OutputValue
        {
            get { return base.OutputValue; }
            set { base.OutputValue = value; }
        }
    }
}
