using System;
using System.Linq;
using Platform;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;
using Xunit;

namespace Tests.Patient {
	///<summary>The check-in sheets, filled out on the screen as the patient does: a sheet with a required field left empty is refused,
	///the answers (a medication added, check boxes, radio buttons, text, a choice, signatures) are written into the sheets that the checklist submits
///with the plan signed and the patient's photo.</summary>
	public class SheetTests : EClipboardAppTest {
		[Fact]
		public void Sheets_ARequiredFieldLeftEmptyIsRefused_TheAnswersGoIntoTheSheetsSubmitted_WithThePlanSignedAndThePhotoTaken() {
			EClipboardApp.Start();
			//The patient's checklist, as the check-in opens it once the appointment is confirmed.
			var taskCheckin=Injection.Resolve<ICheckinStart>().CheckinPatient(500,0);
			MainLoop.Run(taskCheckin);
			CheckinX checkin=taskCheckin.Result;
			NavigationManager.Inst.SetDetailPage(new CheckinChecklistPage(checkin));
			MainLoop.Pump();
			Tap("Patient Info");
			Tap("[button] Next");
			Assert.Contains(" 1/",_screen.Render());
			Tap("] Internet");
			Tap("[button] Add +");
			Type("[entry]","Aspirin");
			Tap("[button] OK");
			Assert.True(_screen.Tap(_screen.Find("Groggy")+1));
			Type("[editor]","Cleaning");
			Type("[picker]","Email");
			_screen.Render();
			Assert.True(_screen.Tap(_screen.Find("I consent to treatment today")+1));
			Sign();
			Tap("[button] Next");
			Assert.Contains(" 2/",_screen.Render());
			while(_screen.Render().Contains("[radio  ] No")) {
				Tap("[radio  ] No");
			}
			Sign();
			Tap("[button] Next");
			Sign();
			//The check-in's treatment plan, which the checklist lists after the sheets, signed.
			Tap("[button] Next");
			Tap("[button] Sign");
			Sign();
			Assert.Contains("(toast: Treatment Plan Signed.)",Tap("[button] OK"));
			//The checklist's last item, the patient's photo: the camera takes its picture (a tiny one), and Finish closes the sheets.
			string photo=System.IO.Path.Combine(System.IO.Path.GetTempPath(),"face.png");
			using(var bitmap=new SkiaSharp.SKBitmap(2,2)) {
				System.IO.File.WriteAllBytes(photo,bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Png,100).ToArray());
			}
			Plugin.Media.CrossMedia.Current.PhotoPath=photo;
			Assert.Contains("xmark_solid",Tap("camera_solid"));
			Tap("[button] Finish");
			Assert.Contains("Thank you for checking in with Doctor Demo.",Tap("[button] Submit"));
			SheetX sheet=checkin.Sheets[0];
			Assert.Equal("X",sheet.ListSheetFields.OfType<SheetFieldRadioButtonGroup>().Single().ListRadioButtons.Single(x => x.RadioButtonName=="Internet").OutputValue);
			Assert.Equal("Aspirin",sheet.ListSheetFields.OfType<SheetFieldMedInputGroup>().Single().ListMedications[0].OutputValue);
			Assert.Equal("X",sheet.ListSheetFields.OfType<SheetFieldCheckBoxGroup>().Single().ListCheckBoxes.Single(x => x.UiLabel=="Groggy").OutputValue);
			Assert.Equal("Cleaning",sheet.ListSheetFields.OfType<SheetFieldTextArea>().Single().OutputValue);
			Assert.StartsWith("Email;",sheet.ListSheetFields.OfType<SheetFieldComboBox>().Single().OutputValue);
			Assert.Equal("X",sheet.ListSheetFields.OfType<SheetFieldCheckBox>().Single(x => x.UiLabel.StartsWith("I consent")).OutputValue);
			Assert.All(checkin.Sheets,x => Assert.False(string.IsNullOrEmpty(x.ListSheetFields.OfType<SheetFieldSignatureBox>().Single().OutputValue)));
		}
	}
}
