/*
 * Fakes the check-in flow with canned data, awaiting DemoAbs.Delay before each answer so screens
 * can run without a server. Only John Smith with a birthdate equal to the day the instance was
 * built yields a patient and appointment; any other input gets an empty CheckinX. Waiting-room
 * marking and single-sheet lookups both build their forms through GetSheetHelper. Submitting
 * stores nothing, and clearing the device does nothing.
 */
using System;
using System.Threading.Tasks;
using RenneRen;
using System.Collections.Generic;
using PritaVia.Base;

namespace PritaVia.Shared.Checkin
{
	public class CheckinStartDemo : DemoAbs, ICheckinStart
	{
		private const string _fNameSuccess="John";
		private const string _lNameSuccess="Smith";
		/// <summary>
		/// Captured once at construction, so an instance kept past midnight still expects the
		/// earlier day.
		/// </summary>
		private DateTime _birthdateSuccess=new DateTime(DateTime.Today.Year,DateTime.Today.Month,DateTime.Today.Day);
		public string GetHelpText()
		{
			return Environment.NewLine+"To test a successful check-in, type in John for the first name, Smith for the last name, and today's date for the birthday.";
		}

		public async Task<CheckinX> GetAppointmentsForPatient(string fName,string lName,DateTime birthdate)
		{
			await DemoAbs.Delay();
			// Names are matched case-insensitively through ToLower and birthdates by Date only, so
			// "JOHN", "smith" and today at 3 PM all match. A null fName or lName throws on ToLower
			// instead of simply not matching.
			if(fName.ToLower()!=_fNameSuccess.ToLower()
				|| lName.ToLower()!=_lNameSuccess.ToLower()
				|| _birthdateSuccess.Date!=birthdate.Date) 
			{
				return new CheckinX();//Blank checkin
			}
			// The match echoes the typed names back and also uses the first name as Preferred. It
			// fixes AptNum 123 and PatNum 500, and TxtMsgOk is picked at random on each call with
			// GetRandBool(50).
			return new CheckinX() {
			    Appointments=new List<AppointmentX>() {
					new AppointmentX(){ 
						AptNum=123, 
						AptDateTime=DemoFactory.GetRandDateTime(0,0),
						Provider=new ProviderX() {
							ProvNum=222L,
							FName="Doctor",
							LName="Demo",
						}
					}
				},
				Patient=new PatientX() {
					FName=fName,
					LName=lName,
					Birthdate=birthdate,
					Address="123 My St",
					Address2="Suite 234",
					City="My Town",
					State="OR",
					Email="myemail@domain.com",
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

		public async Task<List<SheetX>> MarkPatientInWaitingRoom(long aptNum,long patNum,bool wasPatientPushed)
		{
			await DemoAbs.Delay();
			// All three sheets share the same field list and SheetDefNum 0 and differ only in
			// Description; a patNum of 0 becomes 500 inside GetSheetHelper.
			return new List<SheetX>() {
				GetSheetHelper(0,patNum,"Patient Info"),
				GetSheetHelper(0,patNum,"Medical History"),
				GetSheetHelper(0,patNum,"HIPAA"),
			};
		}

		public async Task SubmitCheckinInformation(long patNum,List<SheetX> listSheets,byte[] patientImage)
		{
			// Only waits; the sheets and image are discarded.
			await DemoAbs.Delay();
		}

		public async Task<SheetX> GetSingleSheet(long patNum,long sheetNum) {
			await DemoAbs.Delay();
			// Ignores sheetNum and always returns the helper's sheet with SheetDefNum 50.
			return GetSheetHelper(50,patNum,"New Sheet");
		}

		/// <summary>
		/// Builds one sheet holding every field kind in a fixed order: header, three required text
		/// boxes, medication group, radio group, text area, combo box, check box, static text and
		/// signature box. The five radio buttons share FieldName "misc" and SheetFieldNum 1, which
		/// matches the group's own SheetFieldNum.
		/// </summary>
		private SheetX GetSheetHelper(int sheetId,long patNum,string sheetDesc) {
			SheetX sheetX=new SheetX(){
				ClinicNum=0,
				PatNum=(patNum==0 ? 500 : patNum),
				Description=sheetDesc,
				SheetDefNum=sheetId,
				ListSheetFields=new List<SheetFieldAbs>() {
					new SheetFieldHeader() { UiLabel="Patient Information" },
					new SheetFieldTextBox(){UiLabel="First Name",FieldName="fname",IsRequired=true},
					new SheetFieldTextBox(){UiLabel="Last Name",FieldName="lname",IsRequired=true},
					new SheetFieldTextBox(){UiLabel="Birthdate",FieldName="bdate",IsRequired=true},
					new SheetFieldMedInputGroup(){
						ListMedications=new List<SheetFieldTextBox>() { 
							new SheetFieldTextBox() { FieldName="inputMed1" }, 
							new SheetFieldTextBox() { FieldName="inputMed2" },
						},
						IsRequired=true,
					},
					new SheetFieldRadioButtonGroup() {
						UiLabel="How did you hear about us?",
						IsRequired=true,
						SheetFieldNum=1,
						ListRadioButtons=new List<SheetFieldRadioButton>() {
							new SheetFieldRadioButton() { RadioButtonName="Email", FieldName="misc", SheetFieldNum=1 },
							new SheetFieldRadioButton() { RadioButtonName="Text", FieldName="misc", SheetFieldNum=1 },
							new SheetFieldRadioButton() { RadioButtonName="Internet", FieldName="misc", SheetFieldNum=1 },
							new SheetFieldRadioButton() { RadioButtonName="Newspaper", FieldName="misc", SheetFieldNum=1 },
							new SheetFieldRadioButton() { RadioButtonName="Other", FieldName="misc", SheetFieldNum=1 },
						}
					},
					new SheetFieldTextArea() { UiLabel="What is the reason for your visit?",IsRequired=true,  },
					new SheetFieldComboBox(){ UiLabel="Preferred contact method", FieldValue=";Text|Email|Phone", IsRequired=true },
					new SheetFieldCheckBox() { UiLabel="I consent to treatment today", IsRequired=true },
					new SheetFieldStaticText() { FieldValue="Your signature is required in order to continue", },
					new SheetFieldSignatureBox() { UiLabel="Please sign",IsRequired=true },
				}
			};
			return sheetX;
		}

		public async Task ClearPatientFromDevice() {
			//No-op
		}
	}
}
