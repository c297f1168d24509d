/*
 * Builds a fixed medical-history form as a SheetX object for the demo check-in class. A single
 * static method sets the sheet's identifying values from its arguments, then fills one list with
 * field objects: required identity text boxes, a medication group, yes/no radio groups for
 * allergies and conditions, free-text questions and a required signature. Each call returns a new
 * sheet with a new field list, so no state is shared between calls. Because the list keeps
 * insertion order, the order of the Add calls is the order of ListSheetFields.
 */
using System.Collections.Generic;
using PritaVia.Base;
using RenneRen;
using Plugin.Media.Abstractions;

namespace PritaVia.Shared.eClipboard.Patient
{
	public partial class CheckinStartDemo : DemoAbs, ICheckinStart
	{
		/// <summary>
		/// Returns a new sheet built only from the three arguments and literal values in this
		/// method. sheetId is stored as the sheet's definition number and sheetDesc as its
		/// description, with no checks on either.
		/// </summary>
		private static SheetX GetMedHistSheet(int sheetId, long patNum, string sheetDesc) {
			SheetX sheet=new SheetX();
			sheet.ClinicNum=0;
			// A patNum of zero is replaced by 500, while any other value, including a negative
			// one, is kept. For example, patNum=0 gives PatNum=500 and patNum=42 gives PatNum=42.
			sheet.PatNum=patNum==0?500:patNum;
			sheet.Description=sheetDesc;
			sheet.SheetDefNum=sheetId;
			// The sheet takes this list only at the end, after every field has been added.
			List<SheetFieldAbs> fields=new List<SheetFieldAbs>();
			fields.Add(new SheetFieldHeader(){UiLabel="Medical History"});
			// First name, last name and birthdate are the only plain text boxes here that are both
			// required and given distinct field names.
			fields.Add(new SheetFieldTextBox(){UiLabel="First Name",FieldName="fname",IsRequired=true});
			fields.Add(new SheetFieldTextBox(){UiLabel="Last Name",FieldName="lname",IsRequired=true});
			fields.Add(new SheetFieldTextBox(){UiLabel="Birthdate",FieldName="bdate",IsRequired=true});
			// These five optional boxes all share FieldName "misc" and differ only by UiLabel. A
			// lookup by field name cannot tell them apart.
			fields.Add(new SheetFieldTextBox(){UiLabel="Name of Medical Doctor",FieldName="misc",IsRequired=false});
			fields.Add(new SheetFieldTextBox(){UiLabel="City/State",FieldName="misc",IsRequired=false});
			fields.Add(new SheetFieldTextBox(){UiLabel="Emergency Contact",FieldName="misc",IsRequired=false});
			fields.Add(new SheetFieldTextBox(){UiLabel="Phone",FieldName="misc",IsRequired=false});
			fields.Add(new SheetFieldTextBox(){UiLabel="Relationship",FieldName="misc",IsRequired=false});
			// Static text items carry their wording in FieldValue and have no FieldName or
			// UiLabel.
			fields.Add(new SheetFieldStaticText(){FieldValue="List all medication that you are now taking:"});
			// The group is required and holds two medication boxes, inputMed1 and inputMed2, plus
			// two checkboxes, checkMed1 and checkMed2, which both have FieldValue "1". The two
			// lists are matched by number suffix, so adding a medication row means adding one
			// entry to each list.
			fields.Add(new SheetFieldMedInputGroup(){
				ListMedications=new List<SheetFieldTextBox>{new SheetFieldTextBox(){FieldName="inputMed1"}
					,new SheetFieldTextBox(){FieldName="inputMed2"}},IsRequired=true,
				ListMedStatus=new List<SheetFieldCheckBox>{new SheetFieldCheckBox(){FieldName="checkMed1",FieldValue="1"}
					,new SheetFieldCheckBox(){FieldName="checkMed2",FieldValue="1"}}
			});
			fields.Add(new SheetFieldStaticText(){FieldValue="Are you allergic to any of the following?"});
			// Each allergy group sets one SheetFieldNum on the group and the same number on both
			// of its buttons. Both buttons share the FieldName "allergy:" plus the group's label
			// and differ only by RadioButtonName, Yes or No. The allergy groups use numbers 1 to 8
			// in order.
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Anesthetic",SheetFieldNum=1,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="allergy:Anesthetic",RadioButtonName="Yes",SheetFieldNum=1}
					,new SheetFieldRadioButton(){FieldName="allergy:Anesthetic",RadioButtonName="No",SheetFieldNum=1}}
			});
			// This group follows the same pattern with number 2. If a group's number and its
			// buttons' numbers differ, the buttons no longer match their group.
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Aspirin",SheetFieldNum=2,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="allergy:Aspirin",RadioButtonName="Yes",SheetFieldNum=2}
					,new SheetFieldRadioButton(){FieldName="allergy:Aspirin",RadioButtonName="No",SheetFieldNum=2}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Codeine",SheetFieldNum=3,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="allergy:Codeine",RadioButtonName="Yes",SheetFieldNum=3}
					,new SheetFieldRadioButton(){FieldName="allergy:Codeine",RadioButtonName="No",SheetFieldNum=3}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Ibuprofen",SheetFieldNum=4,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="allergy:Ibuprofen",RadioButtonName="Yes",SheetFieldNum=4}
					,new SheetFieldRadioButton(){FieldName="allergy:Ibuprofen",RadioButtonName="No",SheetFieldNum=4}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Iodine",SheetFieldNum=5,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="allergy:Iodine",RadioButtonName="Yes",SheetFieldNum=5}
					,new SheetFieldRadioButton(){FieldName="allergy:Iodine",RadioButtonName="No",SheetFieldNum=5}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Latex",SheetFieldNum=6,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="allergy:Latex",RadioButtonName="Yes",SheetFieldNum=6}
					,new SheetFieldRadioButton(){FieldName="allergy:Latex",RadioButtonName="No",SheetFieldNum=6}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Penicillin",SheetFieldNum=7,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="allergy:Penicillin",RadioButtonName="Yes",SheetFieldNum=7}
					,new SheetFieldRadioButton(){FieldName="allergy:Penicillin",RadioButtonName="No",SheetFieldNum=7}}
			});
			// Sulfa is the last allergy group and takes number 8, so the condition groups begin at
			// 9.
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Sulfa",SheetFieldNum=8,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="allergy:Sulfa",RadioButtonName="Yes",SheetFieldNum=8}
					,new SheetFieldRadioButton(){FieldName="allergy:Sulfa",RadioButtonName="No",SheetFieldNum=8}}
			});
			// The condition groups follow the allergy pattern but use the prefix "problem:" and
			// the numbers 9 to 21. The text after the colon always equals the group's UiLabel,
			// including spaces, as in "problem:Bleeding Problems".
			fields.Add(new SheetFieldStaticText(){FieldValue="Do you have any of the following medical conditions?"});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Asthma",SheetFieldNum=9,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="problem:Asthma",RadioButtonName="Yes",SheetFieldNum=9}
					,new SheetFieldRadioButton(){FieldName="problem:Asthma",RadioButtonName="No",SheetFieldNum=9}}
			});
			// A label with spaces is copied into the field name unchanged, so the name holds
			// spaces.
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Bleeding Problems",SheetFieldNum=10,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="problem:Bleeding Problems",RadioButtonName="Yes",SheetFieldNum=10}
					,new SheetFieldRadioButton(){FieldName="problem:Bleeding Problems",RadioButtonName="No",SheetFieldNum=10}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Cancer",SheetFieldNum=11,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="problem:Cancer",RadioButtonName="Yes",SheetFieldNum=11}
					,new SheetFieldRadioButton(){FieldName="problem:Cancer",RadioButtonName="No",SheetFieldNum=11}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Diabetes",SheetFieldNum=12,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="problem:Diabetes",RadioButtonName="Yes",SheetFieldNum=12}
					,new SheetFieldRadioButton(){FieldName="problem:Diabetes",RadioButtonName="No",SheetFieldNum=12}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Heart Murmur",SheetFieldNum=13,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="problem:Heart Murmur",RadioButtonName="Yes",SheetFieldNum=13}
					,new SheetFieldRadioButton(){FieldName="problem:Heart Murmur",RadioButtonName="No",SheetFieldNum=13}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Heart Trouble",SheetFieldNum=14,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="problem:Heart Trouble",RadioButtonName="Yes",SheetFieldNum=14}
					,new SheetFieldRadioButton(){FieldName="problem:Heart Trouble",RadioButtonName="No",SheetFieldNum=14}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="High Blood Pressure",SheetFieldNum=15,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="problem:High Blood Pressure",RadioButtonName="Yes",SheetFieldNum=15}
					,new SheetFieldRadioButton(){FieldName="problem:High Blood Pressure",RadioButtonName="No",SheetFieldNum=15}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Joint Replacement",SheetFieldNum=16,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="problem:Joint Replacement",RadioButtonName="Yes",SheetFieldNum=16}
					,new SheetFieldRadioButton(){FieldName="problem:Joint Replacement",RadioButtonName="No",SheetFieldNum=16}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Kidney Disease",SheetFieldNum=17,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="problem:Kidney Disease",RadioButtonName="Yes",SheetFieldNum=17}
					,new SheetFieldRadioButton(){FieldName="problem:Kidney Disease",RadioButtonName="No",SheetFieldNum=17}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Liver Disease",SheetFieldNum=18,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="problem:Liver Disease",RadioButtonName="Yes",SheetFieldNum=18}
					,new SheetFieldRadioButton(){FieldName="problem:Liver Disease",RadioButtonName="No",SheetFieldNum=18}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Stroke",SheetFieldNum=19,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="problem:Stroke",RadioButtonName="Yes",SheetFieldNum=19}
					,new SheetFieldRadioButton(){FieldName="problem:Stroke",RadioButtonName="No",SheetFieldNum=19}}
			});
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Ulcers",SheetFieldNum=20,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="problem:Ulcers",RadioButtonName="Yes",SheetFieldNum=20}
					,new SheetFieldRadioButton(){FieldName="problem:Ulcers",RadioButtonName="No",SheetFieldNum=20}}
			});
			// Rheumatic Fever takes 21, the highest number in this sheet. A new radio group added
			// after it would take 22 on the group and on both buttons, which keeps each number
			// unique here.
			fields.Add(new SheetFieldRadioButtonGroup(){UiLabel="Rheumatic Fever",SheetFieldNum=21,IsRequired=true,
				ListRadioButtons=new List<SheetFieldRadioButton>{new SheetFieldRadioButton(){FieldName="problem:Rheumatic Fever",RadioButtonName="Yes",SheetFieldNum=21}
					,new SheetFieldRadioButton(){FieldName="problem:Rheumatic Fever",RadioButtonName="No",SheetFieldNum=21}}
			});
			// The free-text questions from here on set only UiLabel. FieldName and IsRequired keep
			// whatever defaults SheetFieldTextBox gives them.
			fields.Add(new SheetFieldTextBox(){UiLabel="Tobacco use? Is so, what kind and how much?"});
			fields.Add(new SheetFieldTextBox(){UiLabel="Unusual reaction to dental injections?"});
			fields.Add(new SheetFieldTextBox(){UiLabel="Reason for your visit today?"});
			fields.Add(new SheetFieldTextBox(){UiLabel="Are you in pain?"});
			// This static text only labels the new-patient questions that follow. It does not make
			// them conditional in this method.
			fields.Add(new SheetFieldStaticText(){FieldValue="New patients:"});
			// This question names a five-year limit and the next one a one-year limit. Both are
			// just label text, and no date check is made here.
			fields.Add(new SheetFieldTextBox(){UiLabel="Do you have a Panoramix x-ray or Full Mouth x-rays that are less than 5 years old?"});
			fields.Add(new SheetFieldTextBox(){UiLabel="Do you have a BiteWing x-rays that are less than 1 year old?"});
			fields.Add(new SheetFieldTextBox(){UiLabel="Name of former dentist"});
			fields.Add(new SheetFieldTextBox(){UiLabel="Date of last cleaning and exam"});
			// The signature box is the last field and is required. It sets no FieldName.
			fields.Add(new SheetFieldSignatureBox(){UiLabel="Signature",IsRequired=true});
			// The finished list is assigned in one step, so the sheet never holds a partly filled
			// list.
			sheet.ListSheetFields=fields;
			return sheet;
		}
	}
}
