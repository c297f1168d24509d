/*
 * Builds the medical history form used by the check-in demo as an in-memory SheetX, with no
 * database or network access. The sheet's identifying values are set first. An ordered list of
 * field objects is then filled: patient identity text boxes, a two-entry medication group, Yes/No
 * radio groups for allergies and for medical conditions, free-text questions, and a signature box.
 * The finished list is attached to the sheet, and the sheet is returned to the caller. Every value
 * except the three parameters is hard-coded, so each call returns a new sheet with the same field
 * layout.
 */
using System.Collections.Generic;
using RenneRen;

namespace PritaVia.Shared.Checkin
{
    public partial class CheckinStartDemo : PritaVia.Base.DemoAbs, ICheckinStart, PritaVia.Base.IInjectionWeb, PritaVia.Base.IInjection
    {
        /// <summary>
        /// Returns a new sheet on every call and shares no state with other members. sheetId is
        /// stored as the sheet definition number and sheetDesc as the description, both unchecked.
        /// patNum is only inspected for zero.
        /// </summary>
        private SheetX GetMedHistSheet(int sheetId,long patNum,string sheetDesc)
        {
            SheetX sheet=new SheetX();
            // ClinicNum is set explicitly to 0 rather than left to whatever default the SheetX
            // constructor gives.
            sheet.ClinicNum=0;//forms don't use clinics
            // Zero maps to the demo patient and any other value passes through unchanged, so
            // patNum 0 gives 500 and patNum 42 gives 42; a negative number is kept as it is.
            sheet.PatNum=(patNum==0)?500:patNum;//500 is the demo patient
            sheet.Description=sheetDesc;
            sheet.SheetDefNum=sheetId;
            // Fields are collected in a local list and assigned to the sheet only at the end, so
            // the list order is exactly the order of the Add calls below.
            List<SheetFieldAbs> listSheetFields = new List<SheetFieldAbs>();
            // The header carries only a UiLabel and no FieldName or IsRequired.
            listSheetFields.Add(new SheetFieldHeader(){UiLabel="Medical History"});
            // First name, last name and birthdate are the only plain text boxes marked required,
            // and each has its own FieldName (fname, lname, bdate).
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "First Name", FieldName = "fname", IsRequired=true });
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Last Name", FieldName = "lname", IsRequired = true });
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Birthdate", FieldName = "bdate", IsRequired = true });
            // This text box and the next four all share the FieldName "misc", so FieldName alone
            // cannot tell them apart; only their UiLabel and their position in the list differ.
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Name of Medical Doctor", FieldName = "misc" });
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "City/State", FieldName = "misc" });
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Emergency Contact", FieldName = "misc" });
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Phone", FieldName = "misc" });
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Relationship", FieldName = "misc" });
            // Static text puts its content in FieldValue rather than UiLabel and sets no
            // FieldName, so it holds no answer.
            listSheetFields.Add(
                new SheetFieldStaticText(){FieldValue= "List all medication that you are now taking:"});
            // The required flag is set on the group, not on its two inner text boxes, which carry
            // only the FieldNames inputMed1 and inputMed2 and no label.
            listSheetFields.Add(new SheetFieldMedInputGroup()
            {
                ListMedications = new List<SheetFieldTextBox>()
                {
                    new SheetFieldTextBox()
                    {
                        FieldName = "inputMed1"
                    },
                    new SheetFieldTextBox()
                    {
                        FieldName = "inputMed2"
                    }
                },
                IsRequired=true,                
            });
            // Starts the allergy section; the eight groups that follow use SheetFieldNum 1 through
            // 8.
            listSheetFields.Add(
                new SheetFieldStaticText() { FieldValue = "Are you allergic to any of the following?" });
            // Each radio group follows one pattern: the group's SheetFieldNum equals the
            // SheetFieldNum on both of its buttons, and both buttons share one FieldName,
            // "allergy:" plus the UiLabel, differing only in RadioButtonName. Here all three carry
            // 1 and the FieldName is "allergy:Anesthetic".
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
                {
                    UiLabel = "Anesthetic",
                    SheetFieldNum = 1,
                    ListRadioButtons = new List<SheetFieldRadioButton>()
                    {
                        new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="allergy:Anesthetic", SheetFieldNum=1},
                        new SheetFieldRadioButton(){RadioButtonName="No", FieldName="allergy:Anesthetic", SheetFieldNum=1}
                    },
                    IsRequired=true
                });
            // Same pattern with number 2; a new allergy group must give the group and both buttons
            // one matching number not used elsewhere on this sheet.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Aspirin",
                SheetFieldNum = 2,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="allergy:Aspirin", SheetFieldNum=2},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="allergy:Aspirin", SheetFieldNum=2}
                },
                IsRequired=true
            });
            // Number 3, with the FieldName suffix matching the UiLabel "Codeine".
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Codeine",
                SheetFieldNum = 3,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="allergy:Codeine", SheetFieldNum=3},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="allergy:Codeine", SheetFieldNum=3}
                },
                IsRequired = true
            });
            // Number 4; every allergy group is required, so each one needs a Yes or No answer.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Ibuprofen",
                SheetFieldNum = 4,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="allergy:Ibuprofen", SheetFieldNum=4},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="allergy:Ibuprofen", SheetFieldNum=4}
                },
                IsRequired = true
            });
            // Number 5.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Iodine",
                SheetFieldNum = 5,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="allergy:Iodine", SheetFieldNum=5},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="allergy:Iodine", SheetFieldNum=5}
                },
                IsRequired = true
            });
            // Number 6.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Latex",
                SheetFieldNum = 6,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="allergy:Latex", SheetFieldNum=6},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="allergy:Latex", SheetFieldNum=6}
                },
                IsRequired = true
            });
            // Number 7.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Penicillin",
                SheetFieldNum = 7,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="allergy:Penicillin", SheetFieldNum=7},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="allergy:Penicillin", SheetFieldNum=7}
                },
                IsRequired = true
            });
            // Number 8 ends the allergy numbering; the condition groups continue from 9, so no
            // SheetFieldNum repeats across the two sections.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Sulfa",
                SheetFieldNum = 8,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="allergy:Sulfa", SheetFieldNum=8},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="allergy:Sulfa", SheetFieldNum=8}
                },
                IsRequired = true
            });		
            // Starts the condition section, whose radio groups use the "problem:" prefix in place
            // of "allergy:" and SheetFieldNum 9 through 21.
            listSheetFields.Add(
                new SheetFieldStaticText() { FieldValue = "Do you have any of the following medical conditions?" });
            // Number 9; the same structure as the allergy groups, with both buttons sharing
            // "problem:Asthma".
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Asthma",
                SheetFieldNum = 9,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="problem:Asthma", SheetFieldNum=9},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="problem:Asthma", SheetFieldNum=9}
                },
                IsRequired = true
            });
            // The text after the prefix is copied verbatim from the UiLabel, spaces included,
            // giving "problem:Bleeding Problems".
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Bleeding Problems",
                SheetFieldNum = 10,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="problem:Bleeding Problems", SheetFieldNum=10},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="problem:Bleeding Problems", SheetFieldNum=10}
                },
                IsRequired = true
            });
            // Number 11.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Cancer",
                SheetFieldNum = 11,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="problem:Cancer", SheetFieldNum=11},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="problem:Cancer", SheetFieldNum=11}
                },
                IsRequired = true
            });
            // Number 12.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Diabetes",
                SheetFieldNum = 12,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="problem:Diabetes", SheetFieldNum=12},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="problem:Diabetes", SheetFieldNum=12}
                },
                IsRequired = true
            });
            // Number 13; "Heart Murmur" and "Heart Trouble" are separate groups with separate
            // numbers and FieldNames.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Heart Murmur",
                SheetFieldNum = 13,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="problem:Heart Murmur", SheetFieldNum=13},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="problem:Heart Murmur", SheetFieldNum=13}
                },
                IsRequired = true
            });
            // Number 14.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Heart Trouble",
                SheetFieldNum = 14,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="problem:Heart Trouble", SheetFieldNum=14},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="problem:Heart Trouble", SheetFieldNum=14}
                },
                IsRequired = true
            });
            // Number 15.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "High Blood Pressure",
                SheetFieldNum = 15,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="problem:High Blood Pressure", SheetFieldNum=15},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="problem:High Blood Pressure", SheetFieldNum=15}
                },
                IsRequired = true
            });
            // Number 16.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Joint Replacement",
                SheetFieldNum = 16,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="problem:Joint Replacement", SheetFieldNum=16},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="problem:Joint Replacement", SheetFieldNum=16}
                },
                IsRequired = true
            });
            // Number 17.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Kidney Disease",
                SheetFieldNum = 17,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="problem:Kidney Disease", SheetFieldNum=17},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="problem:Kidney Disease", SheetFieldNum=17}
                },
                IsRequired = true
            });
            // Number 18.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Liver Disease",
                SheetFieldNum = 18,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="problem:Liver Disease", SheetFieldNum=18},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="problem:Liver Disease", SheetFieldNum=18}
                },
                IsRequired = true
            });
            // Number 19.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Stroke",
                SheetFieldNum = 19,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="problem:Stroke", SheetFieldNum=19},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="problem:Stroke", SheetFieldNum=19}
                },
                IsRequired = true
            });
            // Number 20.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Ulcers",
                SheetFieldNum = 20,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="problem:Ulcers", SheetFieldNum=20},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="problem:Ulcers", SheetFieldNum=20}
                },
                IsRequired = true
            });
            // Number 21 is the highest SheetFieldNum on this sheet, so a further group would take
            // 22.
            listSheetFields.Add(new SheetFieldRadioButtonGroup()
            {
                UiLabel = "Rheumatic Fever",
                SheetFieldNum = 21,
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton(){RadioButtonName="Yes", FieldName="problem:Rheumatic Fever", SheetFieldNum=21},
                    new SheetFieldRadioButton(){RadioButtonName="No", FieldName="problem:Rheumatic Fever", SheetFieldNum=21}
                },
                IsRequired = true
            });
            // These four free-text questions set only a UiLabel, with no FieldName and no
            // IsRequired, so those properties keep whatever defaults SheetFieldTextBox has.
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Tobacco use? Is so, what kind and how much?" });
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Unusual reaction to dental injections?" });
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Reason for your visit today?" });
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Are you in pain?" });

            // The "New patients" heading and the four questions after it are added
            // unconditionally, so every sheet built here includes them whatever the patient
            // number.
            listSheetFields.Add(new SheetFieldStaticText() { FieldValue = "New patients:" });
            // Like the earlier free-text questions, this one has only a label, so an answer can be
            // left blank.
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Do you have a Panoramix x-ray or Full Mouth x-rays that are less than 5 years old?" });
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Do you have a BiteWing x-rays that are less than 1 year old?" });
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Name of former dentist" });
            listSheetFields.Add(new SheetFieldTextBox() { UiLabel = "Date of last cleaning and exam" });
            // The signature box is the last field added and is marked required, along with the
            // identity boxes, the medication group and every radio group.
            listSheetFields.Add(new SheetFieldSignatureBox() { UiLabel = "Signature", IsRequired=true});
            // Assigning the whole list replaces any field list the new SheetX started with, rather
            // than adding to it.
            sheet.ListSheetFields=listSheetFields;
            // The sheet is returned to the caller without being saved here.
            return sheet;
        }

    }
}
