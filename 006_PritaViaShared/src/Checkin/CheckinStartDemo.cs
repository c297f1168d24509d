/*
 * Simulates the patient check-in flow with canned data, so the UI can be exercised without a real
 * backend. A patient lookup succeeds only when the name constants and the birthdate check match.
 * Marking the patient in the waiting room then returns three fixed sheets, submitting them does
 * nothing, and one extra sheet can be fetched on request. Every public method awaits Delay before
 * it produces a result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.Checkin {
	public partial class CheckinStartDemo:DemoAbs,ICheckinStart,IInjectionWeb,IInjection {
		/// <summary>
		/// These two constants are both shown to the user by GetHelpText and compared in
		/// GetAppointmentsForPatient, so changing one value changes both the instructions and the
		/// matching rule.
		/// </summary>
		private const string _fNameSuccess="John";
		private const string _lNameSuccess="Smith";
		///<summary>Return instructions for our Demo mode.</summary>
		public string GetHelpText() {
			return Environment.NewLine
				+"To test a successful check-in, type in "+_fNameSuccess+" for the first name, "+_lNameSuccess+" for the last name, and today's date for the birthday.";
		}

		/// <summary>
		/// Both sides are lower-cased before comparing, so input in any letter case matches. Only
		/// the date part of the birthdate is compared, so the time of day is ignored. Any single
		/// mismatch returns an empty CheckinX. A match returns one appointment plus a patient built
		/// from the values passed in.
		/// </summary>
		public async Task<CheckinX> GetAppointmentsForPatient(string fName,string lName,DateTime birthdate) {
			await Delay();
			//Change the passed in values to lower case and compare them to the lower case versions of the Success static vars.
			if(fName.ToLower()!=_fNameSuccess.ToLower()
				|| lName.ToLower()!=_lNameSuccess.ToLower()
				|| _birthdateSuccess.Date!=birthdate.Date)
			{
				//Default constructor initializes all properties to default values.
				return new CheckinX();
			}
			return new CheckinX() {
				Appointments=new List<AppointmentX>() {
					new AppointmentX() {
						// Ids here are fixed, while the appointment time and TxtMsgOk come from
						// DemoFactory's random helpers, so those two values can differ between
						// calls.
						AptNum=123,
						AptDateTime=DemoFactory.GetRandDateTime(0,0),
						Provider=new ProviderX() {
							ProvNum=222,
							FName="Doctor",
							LName="Demo",
						},
					},
				},
				Patient=new PatientX() {
					FName=fName,
					LName=lName,
					Birthdate=birthdate,
					Address="123 My St",
					Address2="Suite 234",
					City="My Town",
					State="OR",
					Email="myemail@domain.example",
					HmPhone="111-555-7777",
					MiddleI="J",
					PatNum=500,
					Preferred=fName,
					TxtMsgOk=DemoFactory.GetRandBool(50) ? YNU.Yes : YNU.No,
					WirelessPhone="111-555-8888",
					WkPhone="111-555-9999",
					Zip="99999",
				},
				DoTakePicture=true
			};
		}

		/// <summary>
		/// All three sheets are built with SheetDefNum 0 and the caller's patNum.
		/// </summary>
		public async Task<List<SheetX>> MarkPatientInWaitingRoom(long aptNum,long patNum,bool wasPatientPushed) {
			await Delay();

			//A list of dummy sheets that help demo some of the nuances that the sheet forms need to deal with.
			return new List<SheetX>() {
				GetPatientInfoSheet(0,patNum,"Patient Info"),
				GetMedHistSheet(0,patNum,"Medical History"),
				GetHippaSheet(0,patNum,"HIPAA")
			};
		}

		/// <summary>
		/// The sheets and image are not stored or checked; the method only waits on Delay and
		/// completes.
		/// </summary>
		public async Task SubmitCheckinInformation(long patNum,List<SheetX> listSheets,byte[] patientImage) {
			await Delay();
			return;
		}

		/// <summary>Gets a new sheet with a different sheetDefNum then the ones gotten at sign-in. </summary>
		public async Task<SheetX> GetSingleSheet(long patNum,long sheetNum) {
			// Reuses the Patient Info layout with SheetDefNum 50, which sets it apart from the
			// sign-in sheets built with 0.
			await Delay();
			return GetPatientInfoSheet(50,patNum,"New Sheet");
		}

		///<summary>Returns a dummy SheetX object that was meant to resemble the Patient Info sheet.</summary>
		private SheetX GetPatientInfoSheet(int sheetId,long patNum,string sheetDesc) {
			SheetX sheetX=new SheetX() {
				ClinicNum=0,
			};
			// A patNum of 0 becomes 500, the same PatNum the demo patient gets in
			// GetAppointmentsForPatient.
			sheetX.PatNum=(patNum==0)?500:patNum;
			sheetX.Description=sheetDesc;
			sheetX.SheetDefNum=sheetId;
			sheetX.ListSheetFields=new List<SheetFieldAbs>();
			sheetX.ListSheetFields.Add(new SheetFieldHeader() { UiLabel="Patient Information" });
			sheetX.ListSheetFields.Add(new SheetFieldTextBox() {
				UiLabel="First Name",
				FieldName="fname",
				IsRequired=true
			});
			sheetX.ListSheetFields.Add(new SheetFieldTextBox() {
				UiLabel="Last Name",
				FieldName="lname",
				IsRequired=true
			});
			sheetX.ListSheetFields.Add(new SheetFieldTextBox() {
				UiLabel="Birthdate",
				FieldName="bdate",
				IsRequired=true
			});
			// The group is required, but neither of its two medication text boxes sets a UiLabel.
			sheetX.ListSheetFields.Add(new SheetFieldMedInputGroup() {
				ListMedications=new List<SheetFieldTextBox>() {
					new SheetFieldTextBox() {
						FieldName="inputMed1"
					},
					new SheetFieldTextBox() {
						FieldName="inputMed2"
					}
				},
				IsRequired=true
			});
			// All five radio buttons share the same FieldName, misc, and differ only by
			// RadioButtonName.
			sheetX.ListSheetFields.Add(new SheetFieldRadioButtonGroup() {
				UiLabel="How did you hear about us?",
				ListRadioButtons=new List<SheetFieldRadioButton>() {
					new SheetFieldRadioButton() {
						RadioButtonName="Email",
						FieldName="misc",
					},
					new SheetFieldRadioButton() {
						RadioButtonName="Text",
						FieldName="misc",
					},
					new SheetFieldRadioButton() {
						RadioButtonName="Internet",
						FieldName="misc",
					},
					new SheetFieldRadioButton() {
						RadioButtonName="Newspaper",
						FieldName="misc",
					},
					new SheetFieldRadioButton() {
						RadioButtonName="Other",
						FieldName="misc",
					}
				},
				IsRequired=true
			});
			sheetX.ListSheetFields.Add(new SheetFieldTextArea() {
				UiLabel="What is the reason for your visit?",
				IsRequired=true
			});
			sheetX.ListSheetFields.Add(new SheetFieldComboBox() {
				UiLabel="Preferred contact method",
				FieldValue=";Text|Email|Phone",
				IsRequired=true
			});
			sheetX.ListSheetFields.Add(new SheetFieldCheckBox() {
				UiLabel="I consent to treatment today",
				IsRequired=true
			});
			// This static text has no UiLabel or IsRequired. It places the signature prompt
			// directly above the required signature box.
			sheetX.ListSheetFields.Add(new SheetFieldStaticText() {
				FieldValue="Your signature is required in order to continue",
			});
			sheetX.ListSheetFields.Add(new SheetFieldSignatureBox() {
				UiLabel="Please sign",
				IsRequired=true
			});
			return sheetX;
		}
	}
}
