/*
 * Stands in for a live check-in service by returning fixed, made-up data after awaiting Delay() in
 * every operation. GetAppointmentsForPatient fills in a CheckinX only when the typed name and
 * birthdate match the stored values, and GetHelpText quotes those same names to the user.
 * MarkPatientInWaitingRoom and GetSingleSheet hand back forms to fill in. SubmitCheckinInformation
 * accepts the results and discards them. PATNUM ties the demo patient to the sheets, because
 * GetPatientInfoSheet falls back to it when no patient number is given.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Patient
{
    public partial class CheckinStartDemo : DemoAbs, ICheckinStart
    {
		/// <summary>
		/// GetHelpText quotes these names and GetAppointmentsForPatient matches against them, so a
		/// change here keeps the hint and the check in step.
		/// </summary>
		private const string _fNameSuccess = "John";
	    private const string _lNameSuccess = "Smith";
	    /// <summary>
	    /// The demo patient gets this number, and GetPatientInfoSheet uses it when the caller
	    /// passes a patNum of 0.
	    /// </summary>
	    private const long PATNUM = 500;

		/// <summary>
		/// The status argument is ignored, so every status gets the same text, which starts with a
		/// line break.
		/// </summary>
		public string GetHelpText(CheckinStatus status)
        {
            return Environment.NewLine
                + "To test a successful check-in, type in " + _fNameSuccess + " for the first name, "
                + _lNameSuccess + " for the last name, and today's date for the birthday.";
        }

        /// <summary>
        /// The patNum argument is never read, and the result depends only on the name and
        /// birthdate.
        /// </summary>
        public async Task<CheckinX> GetAppointmentsForPatient(string fName, string lName, DateTime birthdate, long patNum = 0)
        {
			await  Delay();
            // Both sides are lowercased, so "JOHN" and "smith" still match. Only the Date parts
            // are compared, so the time of day never matters. Any mismatch returns an empty
            // CheckinX, and this method sets none of its properties.
            if(fName.ToLower() != _fNameSuccess.ToLower() || lName.ToLower() != _lNameSuccess.ToLower() || _birthdateSuccess.Date != birthdate.Date)
                return new CheckinX();
            CheckinX checkinX = new CheckinX();
            checkinX.Appointments = new List<AppointmentX>
            {
	            new AppointmentX
	            {
		            // AptNum and ProvNum are fixed, but AptDateTime comes from DemoFactory on each
		            // call.
		            AptNum = 123,
		            AptDateTime = DemoFactory.GetRandDateTime(),
		            Provider = new ProviderX
		            {
			            ProvNum = 222,
			            FName = "Doctor",
			            LName = "Demo"
		            }
	            }
            };

			// The patient echoes the caller's own fName, lName and birthdate, so the casing typed
			// by the user is what shows, and Preferred repeats fName. TxtMsgOk is picked at random
			// on each call.
			checkinX.Patient = new PatientX
            {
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
	            PatNum = PATNUM,
	            Preferred = fName,
	            TxtMsgOk = DemoFactory.GetRandBool() ? YNU.Yes : YNU.No,
	            WirelessPhone = "111-555-8888",
	            WkPhone = "111-555-9999",
	            Zip = "99999"
            };
	        checkinX.DoTakePicture = true;

	        checkinX.ListTreatmentPlans = new List<TreatmentPlanX>
	        {
		        new TreatmentPlanX
		        {
			        // The inner await runs first: the bytes from GetMobileDataBytes(1) are passed
			        // to StorageManager.GetPathForPdf under id 1, and the path it returns becomes
			        // LocalPath.
			        HasPracticeSig = false,
			        Heading = "Patient Treatment Plan",
			        LocalPath = await StorageManager.GetPathForPdf(1, await GetMobileDataBytes(1)),
			        TreatPlanDate = DateTime.Today,
			        TreatPlanNum = 1
		        }
	        };
            checkinX.Clinics = new List<ClinicX> {
                new ClinicX {
                    ClinicNum = 1,
                    Abbr = "abbr",
                    Desc = "Description"
                }
            };
            return checkinX;
        }

        /// <summary>
        /// All three arguments are ignored. The result is the three sheet fields in the order
        /// _patInfoSheet, _medicalHistorySheet, _hippaSheet.
        /// </summary>
        public async Task<List<SheetX>> MarkPatientInWaitingRoom(long aptNum, long patNum, bool wasPatientPushed)
        {
			await Delay();
            return new List<SheetX>{_patInfoSheet, _medicalHistorySheet, _hippaSheet};
        }

        public async Task SubmitCheckinInformation(long patNum, List<SheetX> listSheets, byte[] patientImage,
            List<TreatmentPlanX> listTreatPlans, List<ImageCaptureX> listImageCaptures, List<PaymentPlanX> listPayPlans)
        {
			// Nothing is stored or sent, and every argument is discarded after the delay.
			await Delay();
        }

        public async Task<SheetX> GetSingleSheet(long patNum, long sheetNum)
        {
	        await Delay();
            // sheetNum is ignored, so any request gets a new patient-info sheet with SheetDefNum
            // 50 and the description "New Sheet".
            return GetPatientInfoSheet(50, patNum, "New Sheet");
        }

        /// <summary>
        /// A new sheet is built on each call. SheetNum comes from Random.Next(0, 1000), which gives
        /// 0 to 999 because the upper bound is exclusive. It is not checked against other sheets,
        /// so two sheets can get the same number. A patNum of 0 becomes PATNUM, which is 500.
        /// </summary>
        private static SheetX GetPatientInfoSheet(int sheetId, long patNum, string sheetDesc)
        {
	        var randGen = new Random();
	        var patInfoSheet = new SheetX
            {
                SheetNum = randGen.Next(0, 1000),
                ClinicNum = 0,
                PatNum = patNum == 0 ? PATNUM : patNum,
                Description = sheetDesc,
                SheetDefNum = sheetId,
	            ListSheetFields = new List<SheetFieldAbs>
                {
                    new SheetFieldHeader() { UiLabel = "Patient Information" },
                    new SheetFieldTextBox() { UiLabel = "First Name", FieldName = "fname",IsRequired = true },
                    new SheetFieldTextBox() { UiLabel = "Last Name", FieldName = "lname", IsRequired = true },
                    new SheetFieldTextBox() { UiLabel = "Birthdate", FieldName = "bdate", IsRequired = true },
                    new SheetFieldMedInputGroup()
                    {
                        ListMedications = new List<SheetFieldTextBox>
                        {
                            new SheetFieldTextBox {FieldName = "inputMed1"},
                            new SheetFieldTextBox {FieldName = "inputMed2"},
                        },
                        IsRequired = true,
                        ListMedStatus = new List<SheetFieldCheckBox>
                        {
                            new SheetFieldCheckBox { FieldName = "checkMed1",FieldValue = "1"},
                            new SheetFieldCheckBox { FieldName = "checkMed2",FieldValue = "1"},
                        }
                    },
                    new SheetFieldCheckBoxGroup()
                    {
                        UiLabel = "How are you feeling today? Check all that apply.",
                        ListCheckBoxes = new List<SheetFieldCheckBox>
                        {
                            new SheetFieldCheckBox { UiLabel = "Groggy", IsRequired = false},
                            new SheetFieldCheckBox { UiLabel = "Alert", IsRequired = false},
                            new SheetFieldCheckBox { UiLabel = "Feverish", IsRequired = false},
                            new SheetFieldCheckBox { UiLabel = "Nauseous", IsRequired = false},
                            new SheetFieldCheckBox { UiLabel = "In pain", IsRequired = false},
                        }
                    },
                    new SheetFieldRadioButtonGroup
                    {
                        UiLabel = "How did you hear about us?",
                        ListRadioButtons = new List<SheetFieldRadioButton>
                        {
                            new SheetFieldRadioButton { FieldName = "misc", RadioButtonName = "Email"},
                            new SheetFieldRadioButton { FieldName = "misc", RadioButtonName = "Text"},
                            new SheetFieldRadioButton { FieldName = "misc", RadioButtonName = "Internet"},
                            new SheetFieldRadioButton { FieldName = "misc", RadioButtonName = "Newspaper"},
                            new SheetFieldRadioButton { FieldName = "misc", RadioButtonName = "Other"},
                        },
                        IsRequired = true
                    },
                    new SheetFieldTextArea { UiLabel = "What is the reason for your visit?", IsRequired = true},
					new SheetFieldComboBox { UiLabel = "Preferred contact method", FieldValue = ";Text|Email|Phone", IsRequired = true},
                    new SheetFieldCheckBox {UiLabel = "I consent to treatment today", IsRequired = true},
                    new SheetFieldStaticText {FieldValue = "Your signature is required in order to continue"},
                    new SheetFieldSignatureBox{UiLabel = "Please sign", IsRequired=true},
                }
            };

            // The sheet returned is a fresh instance, so the caller's edits do not reach any other
            // sheet.
            return patInfoSheet;
        }
    }
}
