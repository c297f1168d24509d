/*
 * Supplies a demo check-in service that answers every call from built-in data after awaiting
 * Delay. A patient lookup succeeds only for the hard-coded name together with _birthdateSuccess.
 * On a match it returns one appointment, a patient, a treatment plan with a PDF path and a clinic;
 * otherwise it returns an empty CheckinX. Marking a patient in the waiting room and fetching a
 * single sheet both return forms built by GetPatientInfoSheet and its sibling builders, tied to
 * the given patNum. Submission only waits, so any input is accepted.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Patient {
	public partial class CheckinStartDemo : DemoAbs, ICheckinStart, IInjectionWeb, IInjection {
		/// <summary>
		/// The lookup must match this name, compared without regard to case, along with
		/// _birthdateSuccess; GetHelpText tells demo users what to type.
		/// </summary>
		const string _fNameSuccess = "John";
		const string _lNameSuccess = "Smith";

		/// <summary>
		/// Ignores status and returns the same hint every time, starting with a newline.
		/// </summary>
		public string GetHelpText(CheckinStatus status) {
			return Environment.NewLine + "To test a successful check-in, type in John for the first name, Smith for the last name, and today's date for the birthday.";
		}

		public async Task<CheckinX> GetAppointmentsForPatient(string fName, string lName, DateTime birthdate, long patNum = 0) {
			await Delay();
			// Names match ignoring case, so "JOHN" and "smith" pass, and birthdays compare only
			// the date part, so any time on the matching day succeeds. Any mismatch returns a
			// fresh CheckinX with none of the fields below set.
			if (fName.ToLower() != _fNameSuccess.ToLower() || lName.ToLower() != _lNameSuccess.ToLower() || _birthdateSuccess.Date != birthdate.Date) {
				return new CheckinX();
			}
			// The patient echoes the caller's fName, lName and birthdate as typed. Its PatNum of
			// 500 equals the value GetPatientInfoSheet substitutes when patNum is 0.
			return new CheckinX() {
				Appointments = new List<AppointmentX>() {
					new AppointmentX() {
						AptNum = 123,
						AptDateTime = DemoFactory.GetRandDateTime(0,0),
						Provider = new ProviderX() {
							ProvNum = 222,
							FName = "Doctor",
							LName = "Demo",
						},
					}
				},
				Patient = new PatientX() {
					FName = fName,
					LName = lName,
					Birthdate = birthdate,
					Address = "123 My St",
					Address2 = "Suite 234",
					City = "My Town",
					State = "OR",
					Email = "myemail@domain.com",
					HmPhone = "111-555-7777",
					MiddleI = "J",
					PatNum = 500,
					Preferred = fName,
					TxtMsgOk = DemoFactory.GetRandBool(50) ? YNU.YES : YNU.NO,
					WirelessPhone = "111-555-8888",
					WkPhone = "111-555-9999",
					Zip = "99999",
				},
				DoTakePicture = true,
				ListTreatmentPlans = new List<TreatmentPlanX>() {
					new TreatmentPlanX() {
						// LocalPath awaits GetMobileDataBytes(1) and then
						// StorageManager.GetPathForPdf in temporary storage, so the result is only
						// returned after both finish. TreatPlanNum 1 matches the id passed to both
						// calls.
						HasPracticeSig = false,
						Heading = "Patient Treatment Plan",
						TreatPlanDate = DateTime.Today,
						LocalPath = await StorageManager.GetPathForPdf(1, await GetMobileDataBytes(1), DirectoryType.TEMPSTORAGE),
						TreatPlanNum = 1
					}
				},
				Clinics = new List<ClinicX>() {
					new ClinicX() {
						ClinicNum=1,
						Abbr="abbr",
						Desc="Description"
					}
				}
			};
		}


		/// <summary>
		/// Builds three sheets, each with sheet id 0 and the given patNum; aptNum and
		/// wasPatientPushed do not change the result.
		/// </summary>
		public async Task<List<SheetX>> MarkPatientInWaitingRoom(long aptNum, long patNum, bool wasPatientPushed) {
			await Delay();
			return new List<SheetX>() {
				GetPatientInfoSheet(0, patNum, "Patient Info"),
				GetMedHistSheet(0, patNum, "Medical History"),
				GetHippaSheet(0, patNum, "HIPAA"),
			};
		}


		/// <summary>
		/// Completes after Delay without reading any argument, so every submission succeeds here.
		/// </summary>
		public async Task SubmitCheckinInformation(long patNum, List<SheetX> listSheets, byte[] patientImage, List<TreatmentPlanX> listTreatPlans, List<ImageCaptureX> listImageCaptures, List<PaymentPlanX> listPayPlans) {
			await Delay();
		}


		/// <summary>
		/// Whatever sheetNum is asked for, returns the patient info form with SheetDefNum 50 and
		/// description "New Sheet".
		/// </summary>
		public async Task<SheetX> GetSingleSheet(long patNum, long sheetNum) {
			await Delay();
			return GetPatientInfoSheet(50, patNum, "New Sheet");
		}

		/// <summary>
		/// sheetId becomes SheetDefNum, and patNum 0 is replaced by 500. For example, patNum 0
		/// gives PatNum 500, while patNum 42 stays 42.
		/// </summary>
		SheetX GetPatientInfoSheet(int sheetId, long patNum, string sheetDesc) {
			var sheet = new SheetX() {
				ClinicNum = 0,
				PatNum = (patNum == 0) ? 500 : patNum,
				Description = sheetDesc,
				SheetDefNum = sheetId,
				ListSheetFields = new List<SheetFieldAbs>() {
					new SheetFieldHeader() {
						// Every top-level field except this header, the check box group and the
						// static text sets IsRequired. The inner medication text boxes and the
						// mood boxes do not.
						UiLabel = "Patient Information",
					},
					new SheetFieldTextBox() {
						UiLabel = "First Name",
						FieldName = "fname",
						IsRequired = true,
					},
					new SheetFieldTextBox() {
						UiLabel = "Last Name",
						FieldName = "lname",
						IsRequired = true,
					},
					new SheetFieldTextBox() {
						UiLabel = "Birthdate",
						FieldName = "bdate",
						IsRequired = true,
					},
					new SheetFieldMedInputGroup() {
						ListMedications = new List<SheetFieldTextBox>() {
							new SheetFieldTextBox() { FieldName = "inputMed1" },
							new SheetFieldTextBox() { FieldName = "inputMed2" }
						},
						IsRequired = true,
						ListMedStatus = new List<SheetFieldCheckBox>() {
							new SheetFieldCheckBox() {
								// Both medication status boxes start out with FieldValue "1".
								FieldName = "checkMed1",
								FieldValue = "1"
							},
							new SheetFieldCheckBox() {
								FieldName = "checkMed2",
								FieldValue = "1"
							},
						}
					},
					new SheetFieldCheckBoxGroup() {
						UiLabel = "How are you feeling today? Check all that apply.",
						ListCheckBoxes = new List<SheetFieldCheckBox>() {
							new SheetFieldCheckBox() {
								// The mood boxes are optional, unlike the consent box and the
								// signature further down.
								UiLabel = "Groggy",
								IsRequired = false,
							},
							new SheetFieldCheckBox() {
								UiLabel = "Alert",
								IsRequired = false,
							},
							new SheetFieldCheckBox() {
								UiLabel = "Feverish",
								IsRequired = false,
							},
							new SheetFieldCheckBox() {
								UiLabel = "Nauseous",
								IsRequired = false,
							},
							new SheetFieldCheckBox() {
								UiLabel = "In pain",
								IsRequired = false,
							}
						},
					},
					new SheetFieldRadioButtonGroup() {
						UiLabel = "How did you hear about us?",
						ListRadioButtons = new List<SheetFieldRadioButton>() {
							new SheetFieldRadioButton(){ FieldName = "misc", RadioButtonName = "Email" },
							new SheetFieldRadioButton(){ FieldName = "misc", RadioButtonName = "Text" },
							new SheetFieldRadioButton(){ FieldName = "misc", RadioButtonName = "Internet" },
							new SheetFieldRadioButton(){ FieldName = "misc", RadioButtonName = "Newspaper" },
							new SheetFieldRadioButton(){ FieldName = "misc", RadioButtonName = "Other" },
						},
						IsRequired = true,
					},
					new SheetFieldTextArea() {
						UiLabel = "What is the reason for your visit?",
						IsRequired = true,
					},
					new SheetFieldComboBox() {
						UiLabel = "Preferred contact method",
						FieldValue = ";Text|Email|Phone",
						IsRequired = true,
					},
					new SheetFieldCheckBox() {
						UiLabel = "I consent to treatment today",
						IsRequired = true,
					},
					new SheetFieldStaticText() {
						FieldValue = "Your signature is required in order to continue",
					},
					new SheetFieldSignatureBox() {
						UiLabel = "Please sign",
						IsRequired = true,
					},
				}
			};
			// Each call builds new field objects, so a sheet filled in by one caller does not
			// change any other sheet.
			return sheet;
		}
	}
}
