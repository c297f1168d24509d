/*
 * Builds an in-memory medical history form for the demo version of patient check-in, with no
 * database or service call. The single private static method creates a SheetX, fills its identity
 * fields from its arguments, and attaches a fixed, ordered list of field objects. The fields are a
 * header, identity and contact text boxes, a medication group, yes/no groups for allergies and
 * medical conditions, free-text questions and a required signature box. Every call returns a new
 * sheet and a new field list, and the only outside value it reads is the PATNUM member.
 */
using System;
using System.Collections.Generic;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Patient {
	public partial class CheckinStartDemo : DemoAbs,ICheckinStart,IInjectionWeb,IInjection {
		/// <summary>
		/// Returns a fully populated sheet whose content is the same on every call; only SheetNum,
		/// PatNum, Description and SheetDefNum change between calls. The arguments are not checked,
		/// so any sheetId, description or non-zero patNum is copied onto the sheet as given.
		/// </summary>
		private static RenneRen.SheetX GetMedHistSheet(int sheetId, long patNum, string sheetDesc) {
			// Random.Next(0, 1000) excludes its upper bound, so SheetNum falls between 0 and 999
			// inclusive. Because a new Random is created on each call, the value is not tied to
			// any stored sheet. ClinicNum is set to 0 here and is not changed later in the method.
			var sheet = new SheetX() {
				SheetNum = new Random().Next(0, 1000),
				ClinicNum = 0
			};
			// A patNum of 0 falls back to PATNUM; any other value, including a negative one, is
			// kept. For example, patNum 0 gives PATNUM, and patNum 42 gives 42.
			sheet.PatNum = patNum == 0 ? PATNUM : patNum;
			// The description is stored unchanged, so a null or empty sheetDesc gives the sheet a
			// null or empty Description.
			sheet.Description = sheetDesc;
			// The int sheetId is stored directly as the sheet definition number, with no lookup to
			// confirm that such a definition exists.
			sheet.SheetDefNum = sheetId;
			// The entries are stored in the order written, so moving an entry changes the field
			// order of the sheet. FieldName is not unique: five optional text boxes share "misc"
			// and differ only by UiLabel. Twenty-six entries are marked required: first name, last
			// name, birthdate, the medication group, all twenty-one yes/no groups and the
			// signature. The closing free-text boxes set neither FieldName nor IsRequired, so they
			// keep the defaults of SheetFieldTextBox.
			var listSheetFields = new List<SheetFieldAbs>() {
				new SheetFieldHeader() {
					// The header sets only UiLabel and leaves FieldName and IsRequired at their
					// defaults.
					UiLabel = "Medical History"
				},
				new SheetFieldTextBox() {
					UiLabel = "First Name",
					FieldName = "fname",
					IsRequired = true
				},
				new SheetFieldTextBox() {
					UiLabel = "Last Name",
					FieldName = "lname",
					IsRequired = true
				},
				new SheetFieldTextBox() {
					UiLabel = "Birthdate",
					FieldName = "bdate",
					IsRequired = true
				},
				new SheetFieldTextBox() {
					UiLabel = "Name of Medical Doctor",
					FieldName = "misc",
					IsRequired = false
				},
				new SheetFieldTextBox() {
					UiLabel = "City/State",
					FieldName = "misc",
					IsRequired = false
				},
				new SheetFieldTextBox() {
					UiLabel = "Emergency Contact",
					FieldName = "misc",
					IsRequired = false
				},
				new SheetFieldTextBox() {
					UiLabel = "Phone",
					FieldName = "misc",
					IsRequired = false
				},
				new SheetFieldTextBox() {
					UiLabel = "Relationship",
					FieldName = "misc",
					IsRequired = false
				},
				new SheetFieldStaticText() {
					FieldValue = "List all medication that you are now taking:"
				},
				new SheetFieldMedInputGroup() {
					ListMedications = new List<SheetFieldTextBox>() {
						new SheetFieldTextBox() {
							// The group holds two parallel lists of two entries each: text boxes
							// inputMed1 and inputMed2, and check boxes checkMed1 and checkMed2.
							// Entries with the same numeric suffix sit at the same index, so
							// adding a medication row means adding one entry to each list at the
							// same position.
							FieldName = "inputMed1"
						},
						new SheetFieldTextBox() {
							FieldName = "inputMed2"
						}
					},
					IsRequired = true,
					ListMedStatus = new List<SheetFieldCheckBox>() {
						new SheetFieldCheckBox() {
							// Both check boxes start with FieldValue "1" rather than an empty
							// value, so they are pre-set when the sheet is built.
							FieldName = "checkMed1",
							FieldValue = "1"
						},
						new SheetFieldCheckBox() {
							FieldName = "checkMed2",
							FieldValue = "1"
						}
					}
				},
				new SheetFieldStaticText() {
					FieldValue = "Are you allergic to any of the following?"
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Anesthetic",
					SheetFieldNum = 1,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							// Each yes/no group repeats its SheetFieldNum on both of its buttons,
							// and both buttons share a FieldName made of a prefix, a colon and the
							// group label. For this group that is "allergy:Anesthetic" with number
							// 1. Changing the number or name on one button but not on its group
							// would break that shared key.
							RadioButtonName = "Yes",
							FieldName = "allergy:Anesthetic",
							SheetFieldNum = 1
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "allergy:Anesthetic",
							SheetFieldNum = 1
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Aspirin",
					SheetFieldNum = 2,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							// The allergy groups are numbered in sequence, starting at 1 for
							// Anesthetic and reaching 2 here for Aspirin.
							RadioButtonName = "Yes",
							FieldName = "allergy:Aspirin",
							SheetFieldNum = 2
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "allergy:Aspirin",
							SheetFieldNum = 2
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Codeine",
					SheetFieldNum = 3,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							RadioButtonName = "Yes",
							FieldName = "allergy:Codeine",
							SheetFieldNum = 3
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "allergy:Codeine",
							SheetFieldNum = 3
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Ibuprofen",
					SheetFieldNum = 4,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							RadioButtonName = "Yes",
							FieldName = "allergy:Ibuprofen",
							SheetFieldNum = 4
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "allergy:Ibuprofen",
							SheetFieldNum = 4
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Iodine",
					SheetFieldNum = 5,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							RadioButtonName = "Yes",
							FieldName = "allergy:Iodine",
							SheetFieldNum = 5
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "allergy:Iodine",
							SheetFieldNum = 5
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Latex",
					SheetFieldNum = 6,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							// Every allergy group lists Yes before No, and each group's IsRequired
							// flag is set on the group rather than on the individual buttons.
							RadioButtonName = "Yes",
							FieldName = "allergy:Latex",
							SheetFieldNum = 6
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "allergy:Latex",
							SheetFieldNum = 6
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Penicillin",
					SheetFieldNum = 7,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							RadioButtonName = "Yes",
							FieldName = "allergy:Penicillin",
							SheetFieldNum = 7
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "allergy:Penicillin",
							SheetFieldNum = 7
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Sulfa",
					SheetFieldNum = 8,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							// Sulfa is the eighth and last allergy group, so it closes the
							// "allergy:" range at SheetFieldNum 8.
							RadioButtonName = "Yes",
							FieldName = "allergy:Sulfa",
							SheetFieldNum = 8
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "allergy:Sulfa",
							SheetFieldNum = 8
						}
					},
					IsRequired = true
				},
				new SheetFieldStaticText() {
					FieldValue = "Do you have any of the following medical conditions?"
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Asthma",
					SheetFieldNum = 9,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							// The condition groups use the "problem:" prefix, and their numbers
							// continue from 9 instead of restarting at 1. This keeps all
							// twenty-one groups on distinct SheetFieldNum values, 1 through 21.
							RadioButtonName = "Yes",
							FieldName = "problem:Asthma",
							SheetFieldNum = 9
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "problem:Asthma",
							SheetFieldNum = 9
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Bleeding Problems",
					SheetFieldNum = 10,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							// The text after the colon copies the UiLabel exactly, including
							// spaces, as in "problem:Bleeding Problems".
							RadioButtonName = "Yes",
							FieldName = "problem:Bleeding Problems",
							SheetFieldNum = 10
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "problem:Bleeding Problems",
							SheetFieldNum = 10
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Cancer",
					SheetFieldNum = 11,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							RadioButtonName = "Yes",
							FieldName = "problem:Cancer",
							SheetFieldNum = 11
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "problem:Cancer",
							SheetFieldNum = 11
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Diabetes",
					SheetFieldNum = 12,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							RadioButtonName = "Yes",
							FieldName = "problem:Diabetes",
							SheetFieldNum = 12
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "problem:Diabetes",
							SheetFieldNum = 12
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Heart Murmur",
					SheetFieldNum = 13,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							// Heart Murmur (13) and Heart Trouble (14) are separate groups with
							// separate field names, so answers to the two conditions are kept
							// apart.
							RadioButtonName = "Yes",
							FieldName = "problem:Heart Murmur",
							SheetFieldNum = 13
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "problem:Heart Murmur",
							SheetFieldNum = 13
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Heart Trouble",
					SheetFieldNum = 14,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							RadioButtonName = "Yes",
							FieldName = "problem:Heart Trouble",
							SheetFieldNum = 14
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "problem:Heart Trouble",
							SheetFieldNum = 14
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "High Blood Pressure",
					SheetFieldNum = 15,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							RadioButtonName = "Yes",
							FieldName = "problem:High Blood Pressure",
							SheetFieldNum = 15
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "problem:High Blood Pressure",
							SheetFieldNum = 15
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Joint Replacement",
					SheetFieldNum = 16,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							RadioButtonName = "Yes",
							FieldName = "problem:Joint Replacement",
							SheetFieldNum = 16
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "problem:Joint Replacement",
							SheetFieldNum = 16
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Kidney Disease",
					SheetFieldNum = 17,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							// Renaming a condition means changing the UiLabel and both button
							// FieldNames together, because the name appears in all three places.
							RadioButtonName = "Yes",
							FieldName = "problem:Kidney Disease",
							SheetFieldNum = 17
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "problem:Kidney Disease",
							SheetFieldNum = 17
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Liver Disease",
					SheetFieldNum = 18,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							RadioButtonName = "Yes",
							FieldName = "problem:Liver Disease",
							SheetFieldNum = 18
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "problem:Liver Disease",
							SheetFieldNum = 18
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Stroke",
					SheetFieldNum = 19,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							RadioButtonName = "Yes",
							FieldName = "problem:Stroke",
							SheetFieldNum = 19
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "problem:Stroke",
							SheetFieldNum = 19
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Ulcers",
					SheetFieldNum = 20,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							RadioButtonName = "Yes",
							FieldName = "problem:Ulcers",
							SheetFieldNum = 20
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "problem:Ulcers",
							SheetFieldNum = 20
						}
					},
					IsRequired = true
				},
				new SheetFieldRadioButtonGroup() {
					UiLabel = "Rheumatic Fever",
					SheetFieldNum = 21,
					ListRadioButtons = new List<SheetFieldRadioButton>() {
						new SheetFieldRadioButton() {
							// Rheumatic Fever is group 21, the highest SheetFieldNum on the sheet;
							// a new yes/no group would take 22 to stay unique.
							RadioButtonName = "Yes",
							FieldName = "problem:Rheumatic Fever",
							SheetFieldNum = 21
						},
						new SheetFieldRadioButton() {
							RadioButtonName = "No",
							FieldName = "problem:Rheumatic Fever",
							SheetFieldNum = 21
						}
					},
					IsRequired = true
				},
				new SheetFieldTextBox() {
					UiLabel = "Tobacco use? Is so, what kind and how much?"
				},
				new SheetFieldTextBox() {
					UiLabel = "Unusual reaction to dental injections?"
				},
				new SheetFieldTextBox() {
					UiLabel = "Reason for your visit today?"
				},
				new SheetFieldTextBox() {
					UiLabel = "Are you in pain?"
				},
				new SheetFieldStaticText() {
					FieldValue = "New patients:"
				},
				new SheetFieldTextBox() {
					UiLabel = "Do you have a Panoramix x-ray or Full Mouth x-rays that are less than 5 years old?"
				},
				new SheetFieldTextBox() {
					UiLabel = "Do you have a BiteWing x-rays that are less than 1 year old?"
				},
				new SheetFieldTextBox() {
					UiLabel = "Name of former dentist"
				},
				new SheetFieldTextBox() {
					UiLabel = "Date of last cleaning and exam"
				},
				new SheetFieldSignatureBox() {UiLabel = "Signature", IsRequired = true},
			};
			
			// The list is assigned only after all entries are built, and it is not kept anywhere
			// else in this method, so the returned sheet holds the only reference to it.
			sheet.ListSheetFields = listSheetFields;
			// The caller receives the completed sheet; nothing about it is saved or cached by this
			// method.
			return sheet;
		}
	}
}
