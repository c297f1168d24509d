/*
 * Stands in for the check-in service in demo mode. Each public method awaits Delay and then
 * returns canned data or does nothing, so no server is contacted. GetAppointmentsForPatient checks
 * the given name and birthdate against fixed values. On a mismatch it returns an empty CheckinX;
 * on a match it returns one appointment, the patient, one treatment plan with a stored PDF path,
 * and one clinic. MarkPatientInWaitingRoom hands back three sheet fields kept elsewhere in this
 * partial class. GetSingleSheet builds a fresh sheet through GetPatientInfoSheet, and a patient
 * number of zero falls back to PATNUM.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PritaVia.Base;
using RenneRen;
using Xamarin.Essentials;
using Xamarin.Forms;
using Boolean = System.Boolean;
using DateTime = System.DateTime;

namespace PritaVia.Shared.eClipboard.Patient
{
    public partial class CheckinStartDemo : DemoAbs, ICheckinStart
    {
        /// <summary>
        /// The name pair that opens the success path; both sides go through ToLower, so "JOHN" and
        /// "smith" match as well.
        /// </summary>
        private const string _fNameSuccess = "John";
        private const string _lNameSuccess = "Smith";
        /// <summary>
        /// Patient number of the demo patient: always set on the returned patient, and used in
        /// GetPatientInfoSheet when the caller passes 0.
        /// </summary>
        private const long PATNUM = 500;


        /// <summary>
        /// The status argument is not read, so every status gets the same text.
        /// </summary>
        public string GetHelpText(CheckinStatus status)
        {
            return Environment.NewLine + "To test a successful check-in, type in John for the first name, Smith for the last name, and today's date for the birthday.";
        }

        /// <summary>
        /// The patNum argument is never read; a successful result always carries PATNUM.
        /// </summary>
        public async Task<CheckinX> GetAppointmentsForPatient(string fName, string lName, DateTime birthdate, long patNum = 0)
        {
            await Delay();
            // Any single mismatch returns a CheckinX with nothing set. Birthdates are compared by
            // .Date only, so the time of day is ignored. A null first or last name throws from
            // ToLower before any comparison.
            if (fName.ToLower() != _fNameSuccess.ToLower() || lName.ToLower() != _lNameSuccess.ToLower() || _birthdateSuccess.Date != birthdate.Date)
            {
                return new CheckinX();
            }
            
            var ret = new CheckinX();
            // One appointment with fixed numbers, AptNum 123 and ProvNum 222; only its time comes
            // from DemoFactory.
            ret.Appointments = new List<AppointmentX>{new AppointmentX{AptNum = 123, AptDateTime = DemoFactory.GetRandDateTime(0,0),Provider = new ProviderX {ProvNum = 222, FName = "Doctor", LName = "Demo"}}};
            // The patient echoes the caller's names and birthdate, with Preferred copied from
            // fName; the rest is fixed apart from TxtMsgOk.
            ret.Patient = new PatientX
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
                TxtMsgOk = DemoFactory.GetRandBool(50) ? YNU.Yes : YNU.No,
                WirelessPhone = "111-555-8888",
                WkPhone = "111-555-9999",
                Zip = "99999"
            };
            // Sets the picture flag on every successful result.
            ret.DoTakePicture = true;
            ret.ListTreatmentPlans= new List<TreatmentPlanX>()
            {
                new TreatmentPlanX()
                {
                    // Building this plan awaits GetMobileDataBytes(1) and then
                    // StorageManager.GetPathForPdf in the CheckinTreatplan directory. A failure in
                    // either escapes from GetAppointmentsForPatient before anything is returned.
                    HasPracticeSig = false,
                    Heading = "Patient Treatment Plan",
                    LocalPath = await StorageManager.GetPathForPdf(1, await GetMobileDataBytes(1),DirectoryType.CheckinTreatplan),
                    TreatPlanDate = DateTime.Today,
                    TreatPlanNum = 1
                },
            };
            // Exactly one clinic, number 1.
            ret.Clinics = new List<ClinicX> { new ClinicX { ClinicNum = 1, Abbr = "abbr", Desc = "Description" } };
            return ret;
        }

        /// <summary>
        /// All three arguments are ignored. The list holds the objects stored in the three fields,
        /// in a fixed order, so every call returns the same sheet instances.
        /// </summary>
        public async Task<List<SheetX>> MarkPatientInWaitingRoom(long aptNum, long patNum, bool wasPatientPushed)
        {
            await Delay();
            var ret = new List<SheetX>();
            ret.Add(_patInfoSheet);
            ret.Add(_medicalHistorySheet);
            ret.Add(_hippaSheet);
            return ret;
        }

        /// <summary>
        /// Only waits; none of the submitted sheets, image, plans, captures or pay plans are kept.
        /// </summary>
        public async Task SubmitCheckinInformation(long patNum, List<SheetX> listSheets, byte[] patientImage, List<TreatmentPlanX> listTreatPlans,
            List<ImageCaptureX> listImageCaptures, List<PaymentPlanX> listPayPlans)
        {
            await Delay();
        }

        /// <summary>
        /// sheetNum is ignored; each call builds a new sheet with SheetDefNum 50 and description
        /// "New Sheet".
        /// </summary>
        public async Task<SheetX> GetSingleSheet(long patNum, long sheetNum)
        {
            await Delay();
            return GetPatientInfoSheet(50, patNum, "New Sheet");
        }

        /// <summary>
        /// Appends the fields in a fixed sequence, from the header to the signature box; sheetId
        /// becomes SheetDefNum.
        /// </summary>
        private static SheetX GetPatientInfoSheet(int sheetId, long patNum, string sheetDesc)
        {
            SheetX sheet = new SheetX();
            // Random.Next has an exclusive upper bound, so SheetNum falls in 0 to 999 and can
            // repeat across calls.
            sheet.SheetNum = new Random().Next(0, 1000);
            sheet.ClinicNum = 0;
            // Example: GetSingleSheet(0, x) gives PatNum 500, while GetSingleSheet(42, x) keeps
            // 42.
            sheet.PatNum = patNum == 0 ? PATNUM : patNum;
            sheet.Description = sheetDesc;
            sheet.SheetDefNum = sheetId; 
            sheet.ListSheetFields = new List<SheetFieldAbs>();
			sheet.ListSheetFields.Add(new SheetFieldHeader
			{
				UiLabel = "Patient Information"
			});
            
			sheet.ListSheetFields.Add(new SheetFieldTextBox {
				UiLabel = "First Name",
				FieldName = "fname",
				IsRequired = true
			});

			sheet.ListSheetFields.Add(new SheetFieldTextBox {
				UiLabel = "Last Name",
				FieldName = "lname",
				IsRequired = true
			}
	            );
            sheet.ListSheetFields.Add(new SheetFieldTextBox {
				UiLabel = "Birthdate",
				FieldName = "bdate",
				IsRequired = true
			});

            //medications

            sheet.ListSheetFields.Add(new SheetFieldMedInputGroup
            {
                ListMedications = new List<SheetFieldTextBox>()
                {
                   new SheetFieldTextBox
                    {
                        // Two medication text boxes are paired with a list of two status check
                        // boxes, each preset to "1"; the whole group is required.
                        FieldName = "inputMed1"
                    },
                    new SheetFieldTextBox
                    {
                        FieldName = "inputMed2"
                    }
                },
                IsRequired = true,
                ListMedStatus = new List<SheetFieldCheckBox>()
                {
                    new SheetFieldCheckBox {FieldName="checkMed1",FieldValue="1"},
                    new SheetFieldCheckBox {FieldName="checkMed2",FieldValue="1"}
                }
            });

            // A group of five check boxes, none of them required, so it can be left blank.
            SheetFieldCheckBoxGroup cbg = new SheetFieldCheckBoxGroup();
            cbg.UiLabel = "How are you feeling today? Check all that apply.";
            cbg.ListCheckBoxes = new List<SheetFieldCheckBox>();
            cbg.ListCheckBoxes.Add(
                new SheetFieldCheckBox
                {
                    UiLabel = "Groggy",
                    IsRequired = false
                });
            cbg.ListCheckBoxes.Add(
                new SheetFieldCheckBox
                {
                    UiLabel = "Alert",
                    IsRequired = false
                });
            cbg.ListCheckBoxes.Add(
                new SheetFieldCheckBox
                {
                    UiLabel = "Feverish",
                    IsRequired = false
                });
            cbg.ListCheckBoxes.Add(
                new SheetFieldCheckBox
                {
                    UiLabel = "Nauseous",
                    IsRequired = false
                });
            cbg.ListCheckBoxes.Add(
                new SheetFieldCheckBox
                {
                    UiLabel = "In pain",
                    IsRequired = false
                });

            sheet.ListSheetFields.Add(cbg);

			//radio button group
			SheetFieldRadioButtonGroup rbg = new SheetFieldRadioButtonGroup {
				UiLabel = "How did you hear about us?",
                ListRadioButtons = new List<SheetFieldRadioButton>()
                {
                    new SheetFieldRadioButton
                                    {
                                        // All five buttons share FieldName "misc" and differ only
                                        // by RadioButtonName.
                                        RadioButtonName = "Email",
                                        FieldName="misc"
                                    },
                                    new SheetFieldRadioButton
                                    {
                                        RadioButtonName = "Text",
                                        FieldName="misc"
                                    },
                                    new SheetFieldRadioButton
                                    {
                                        RadioButtonName = "Internet",
                                        FieldName="misc"
                                    },
                                    new SheetFieldRadioButton
                                    {
                                        RadioButtonName = "Newspaper",
                                        FieldName="misc"
                                    },
                                    new SheetFieldRadioButton
                                    {
                                        RadioButtonName = "Other",
                                        FieldName="misc"
                                    }
                },
				IsRequired = true
			};

			sheet.ListSheetFields.Add(rbg);
            // A free-text reason field, which is required.
            SheetFieldTextArea textArea = new SheetFieldTextArea();
            textArea.UiLabel = "What is the reason for your visit?";
            textArea.IsRequired = true;

            sheet.ListSheetFields.Add(textArea);

            sheet.ListSheetFields.Add(new SheetFieldComboBox
            {
                UiLabel = "Preferred contact method",
                FieldValue =";Text|Email|Phone",
                IsRequired = true
            });

            // A required consent box, separate from the optional feeling group.
            sheet.ListSheetFields.Add(new SheetFieldCheckBox
            {
                UiLabel = "I consent to treatment today",
                IsRequired = true
            }
                );

            sheet.ListSheetFields.Add(new SheetFieldStaticText {
				FieldValue = "Your signature is required in order to continue"
			});

			// A required signature box, added last.
			sheet.ListSheetFields.Add(
				new SheetFieldSignatureBox {
					UiLabel = "Please sign",
					IsRequired = true
				});

            return sheet;
        }
    }
}
