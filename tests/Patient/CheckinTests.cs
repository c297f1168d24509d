using System;
using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;
using Xamarin.Forms;
using Xunit;

namespace Tests.Patient {
	///<summary>The patient's check-in on the office's device: the Check-in page finds the patient's appointment for today, the patient
	///confirms it and gets the checklist of the sheets to fill out and the plan to sign, each step under its own title.</summary>
	public class CheckinTests : EClipboardAppTest {
		[Fact]
		public void Checkin_AnUnknownPatientIsRefused_TheConfirmedAppointmentOpensTheChecklist_WithItsTreatmentPlan_EachStepUnderItsOwnTitle() {
			EClipboardApp.Start();
			CheckinVM vm=Assert.IsType<CheckinPage>(EClipboardApp.TopPage).GetViewModel<CheckinVM>();
			Platform.MainLoop.Run(vm.SubmitCommand.ExecuteAsync());
			Assert.Equal(new[] { "First name is required.","Last name is required." },vm.Errors);
			vm.FName="Jane";
			vm.LName="Doe";
			Platform.MainLoop.Run(vm.SubmitCommand.ExecuteAsync());
			Assert.StartsWith("Unable to find your appointment for today.",vm.Errors.Single());
			Assert.Equal(CheckinStatus.Start,vm.CurCheckinStatus);
			vm.FName=" John ";
			vm.LName="Smith";
			vm.Birthdate=DateTime.Today;
			Platform.MainLoop.Run(vm.SubmitCommand.ExecuteAsync());
			Assert.Equal(CheckinStatus.Confirm,vm.CurCheckinStatus);
			Assert.EndsWith("with Doctor Demo?",vm.ConfirmationText);
			Platform.MainLoop.Run(vm.ConfirmCommand.ExecuteAsync());
			CheckinChecklistVM checklist=Assert.IsType<CheckinChecklistPage>(EClipboardApp.TopPage).GetViewModel<CheckinChecklistVM>();
			Assert.Equal("Hello, John!\nWelcome to your appointment with Doctor Demo.",checklist.Header);
			Assert.Equal(new[] { "Patient Info","Medical History","HIPAA" },checklist.ListActionItems.Where(x => x.ActionType==CheckinActionType.Sheet).Select(x => x.Title));
			Assert.Equal("Patient Treatment Plan",checklist.ListActionItems.Single(x => x.ActionType==CheckinActionType.TreatmentPlan).Title);
			Assert.Contains("== Patient Treatment Plan ==",Tap("[row] Patient Treatment Plan"));
			Assert.Contains("== Patient Photo ==",Tap("[button] Next"));
		}

		[Fact]
		public void Checkin_AfterACheckinThatTheOfficePushed_ThePatientWhoChecksInAtTheKioskConfirmsWithTheTwoFactorCode() {
			EClipboardApp.Start();
			//The office's real services, against its web service stand-in, which asks a patient at the kiosk for a two-factor code.
			Injection.Init(new PritaVia.Shared.InjectionWeb(),false);
			using var office=new Platform.OfficeServer($"http://localhost:{TestPlatform.FreePort()}/WebServiceMain");
			PersistentProperties.WebServiceMainURL=office.URL;
			office.SendCheckinLink("Pat","Lee");
			CheckinVM vm=Assert.IsType<CheckinPage>(EClipboardApp.TopPage).GetViewModel<CheckinVM>();
			//The staff push a check-in to the kiosk (a pushed patient is asked no code); the office finds no appointment for it.
			Platform.MainLoop.Run(vm.HandlePushNotification(new WeldaNex.WebTypes.PushNotificationAction { TypeOfPush=WeldaNex.WebTypes.PushType.CI_CheckinPatient,
				ListTags=new List<string> { "Jane","Doe",new DateTime(1980,1,1).Ticks.ToString(),"2" } },null));
			Assert.StartsWith("Unable to find your appointment for today.",vm.Errors.Single());
			//Pat checks herself in at the kiosk: the code is asked of her.
			vm.FName="Pat";
			vm.LName="Lee";
			vm.Birthdate=new DateTime(1980,1,1);
			Platform.MainLoop.Run(vm.SubmitCommand.ExecuteAsync());
			var taskConfirm=vm.ConfirmCommand.ExecuteAsync();
			Platform.MainLoop.Pump();
			Assert.IsType<PritaVia.Shared.TwoFactorAuthPage>(Application.Current.MainPage.Navigation.ModalStack.LastOrDefault());
			Platform.MainLoop.Run(NavigationManager.Inst.PopModalAsync());
			Platform.MainLoop.Run(taskConfirm);
		}
	}
}
