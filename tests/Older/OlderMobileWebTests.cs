/*
 * Drives the older mobile web on ODMobile: a staff sign-in to the older tabs, clinic and user
 * switching, the PIN lock on going to the background, messages and the patient view. Each test
 * signs in, taps and types on the rendered screen, then checks the text shown and the type of the
 * page that Xamarin.Forms holds as main or current.
 */
using Platform;
using PritaVia.Base;
using PritaVia.Shared.MobileWeb;
using Xunit;

namespace Tests.Start.Older {
	///<summary>The older mobile web (PritaVia.Shared.MobileWeb), which the office versions 19.2 to 19.4 start on ODMobile.</summary>
	public class OlderMobileWebTests : OlderApp {
		///<summary>Signs in to the staff app as the demo doctor: the older tabs.</summary>
		private string SignInStaff() {
			// The demo sign-in is followed by the staff app's own login page, where the demo
			// doctor signs in.
			SignIn("ODMobile");
			Type("[entry] User Name","doctordemo");
			Type("[entry password] Password","Password1");
			Tap("[button] LOGIN");
			return Shows("[tab x] Appointments");
		}

		[Fact]
		public void StaffSignIn_OpensTheOlderTabs_AppointmentsOfTheDay_MenuOfTheUser_Pharmacies_SwitchClinicAndUserStayOlder() {
			string screen=SignInStaff();
			// The older flow's master page holds the tabs; it is checked again after the clinic
			// switch to show the switch keeps the older flow.
			Assert.IsType<MWMasterPage>(Xamarin.Forms.Application.Current.MainPage);
			Assert.Contains("Smith, John",Shows("Smith, John"));
			Tap("[tab] Menu");
			Assert.Contains("Doctor Demo",Shows("Doctor Demo"));
			Tap("Pharmacies");
			Tap("[row] Rite Aid");
			Assert.Contains("Phone: (503) 585-7616",Shows("Phone:"));
			Screen.Back();
			Tap("Switch Clinic");
			Tap("[Clinic 2]");
			// After the switch the Menu tab stays selected and the header names clinic C2.
			Assert.Contains("[tab x] Menu",Shows("Clinic:  C2"));
			Assert.IsType<MWMasterPage>(Xamarin.Forms.Application.Current.MainPage);
			Tap("Switch User");
			WaitFor("MeldaRel User Name");
			// Switch User leaves the master page for the older login page.
			Assert.IsType<MWLoginPage>(Xamarin.Forms.Application.Current.MainPage);
		}

		[Fact]
		public void SwitchClinic_ToOneWithFewerOperatoriesThanTheScreenFits_AppointmentsShowsThem() {
			SignInStaff();
			Tap("[tab] Menu");
			Tap("Switch Clinic");
			Tap("[Clinic 2]");
			WaitFor("Clinic:  C2");
			Tap("[tab] Appointments");
			// The Appointments picker shows Op 3 chosen out of the three operatories that clinic
			// C2 holds.
			Assert.Contains("[picker] : Op 3 (Op 3 | Op 6 | Op 9)",Shows("[picker] : Op 3"));
		}

		[Fact]
		public void SecuritySettings_SetAPin_TheAppLocksInTheBackground_OnTheOlderSignInPage_AWrongPinRefused() {
			//The office's own sign-in (the demo's saves no user to lock the app for): through HQ to an office of version 19.2.
			using var office=new OfficeServer($"http://localhost:{TestPlatform.FreePort()}/WebServiceMain");
			(Hq.OfficeURL,Hq.EConnectorVersion)=(office.URL,new System.Version(19,2,0));
			// The started app is kept so it can be sent to sleep and resumed below.
			var app=Head.Start("ODMobile");
			Type("[entry] User Name",Hq.UserName);
			Type("[entry password]",Hq.Password);
			Tap("LOGIN");
			// The HQ sign-in leads on to the office's own login page.
			WaitFor("MeldaRel User Name");
			Type("[entry] User Name",office.UserName);
			Type("[entry password] Password",office.UserPassword);
			Tap("[button] LOGIN");
			Tap("[tab] Menu");
			Tap("Settings");
			Tap("Security");
			// WaitFor gives the line of the label; its switch sits on the next line, and the
			// assert fails if nothing there takes the tap.
			Assert.True(Screen.Tap(WaitFor("Use Pin Code")+1));
			Type("[entry] Pin","1234");
			Tap("[button] Set Pin");
			Assert.Contains("[switch] on",Shows("[switch] on"));
			app.SendSleep();
			Head.Resume(app);
			// Sleep then resume puts the app in the background and back, which locks it once a PIN
			// is set.
			Assert.Contains("MeldaRel is locked.",Shows("Enter PIN"));
			Assert.IsType<MWLoginPage>(PageShown);
			//Locked again before it is unlocked: the one sign-in page stays (the unlock leaves no other).
			app.SendSleep();
			Head.Resume(app);
			Type("Enter PIN","9999");
			// A wrong PIN is refused with a message and the app stays locked.
			Assert.Contains("Invalid pin.",Shows("Invalid pin."));
			Type("Enter PIN","1234");
			Assert.Contains("[switch] on",Shows("[tab x] Menu"));
			// With the right PIN the app is back on the master page and no modal page is left over
			// from the second lock.
			Assert.Empty(NavigationManager.Inst.GetModalStack());
			Assert.IsType<MWMasterPage>(Xamarin.Forms.Application.Current.MainPage);
		}

		[Fact]
		public void Messages_CombinedPage_SendsInTheConversation() {
			SignInStaff();
			Tap("[tab] Messages");
			Tap("Just checking in on you.");
			// Tapping a message opens the combined SMS page, where the reply is typed and sent in
			// the same conversation.
			Assert.IsType<SmsCombinedPage>(PageShown);
			Type("[entry] Message","See you at 3");
			Tap("[button] Send");
			Assert.Contains("[row] See you at 3",Shows("[row] See you at 3"));
		}

		[Fact]
		public void PatientSearch_ThePatientsView_OpensTheirAppointment_Erx_AndEdit() {
			SignInStaff();
			Tap("[tab] Patients");
			Type("[search]","smith");
			Tap("[row] Smith, John");
			Tap("Allergies");
			Assert.Contains("Reaction: Hives",Shows("Reaction: Hives"));
			//The appointments' header, under the actions (the tab bar also names Appointments).
			Assert.True(Screen.Tap(WaitFor("[button] Edit")+1));
			Tap("Exam, Cleaning");
			Assert.IsType<AppointmentViewPage>(PageShown);
			Assert.Contains("60min",Screen.Render());
			Screen.Back();
			Tap("[button] eRx");
			// Demo mode refuses eRx with a message; Back returns to the patient's view for the
			// Edit button.
			Assert.Contains("Cannot access eRx in Demo mode. Sorry!",Shows("Cannot access eRx"));
			Screen.Back();
			Tap("[button] Edit");
			Assert.IsType<PatientEditPage>(PageShown);
		}
	}
}
