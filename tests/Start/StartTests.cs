/*
 * Each test drives the whole app through its rendered screen, typing and tapping lines by their
 * text, against an HQ login server and an office web service that both listen on free local ports.
 * The base class installs the app and HQ anew for every test; this class's constructor adds the
 * office server and gives HQ its address, so a sign-in through HQ reaches it. Most tests seed the
 * office's data first, then call Start and a sign-in helper, then type and tap. Assertions read
 * the screen, the app's persistent properties and the lists in which the office server records
 * what the app sent it.
 */
using System;
using System.Linq;
using Platform;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;
using Start.Shared;
using Xamarin.Forms;
using Xunit;

namespace Tests.Start {
	///<summary>The start's jobs, run as on the host: the app on the stand-in platform, a person typing and tapping on the screen, and the HQ login
	///server's stand-in on this machine, where the setting points.</summary>
	public class StartTests : AppOnHost {
		/// <summary>
		/// Created per test in the constructor; its lists hold both the data seeded for the app and
		/// what the app sends back.
		/// </summary>
		private readonly OfficeServer _office;
		/// <summary>
		/// Set by Start and null until it runs; tests that read the login view model must call
		/// Start first.
		/// </summary>
		private App _app;

		/// <summary>
		/// C# runs the base constructor first, so the app is already reinstalled and Hq exists when
		/// the office server is created here.
		/// </summary>
		public StartTests() {
			//The office's web service, whose address the sign-in gives the app.
			_office=new OfficeServer($"http://localhost:{TestPlatform.FreePort()}/WebServiceMain");
			// Without this URL the HQ sign-in would return no address for the office, and every
			// office-backed step would fail.
			Hq.OfficeURL=_office.URL;
		}

		/// <summary>
		/// The base tears the app down first (popups, HQ, timers, managers, reinstall); only then
		/// is the office server disposed.
		/// </summary>
		public override void Dispose() {
			// Runs before the office server goes away, so the app's managers are ended while the
			// office still answers.
			base.Dispose();
			_office.Dispose();
		}

		/// <summary>
		/// Defaults to the kiosk target; the returned text is the screen after one pump, which is
		/// enough for the first page's sign-in form.
		/// </summary>
		private string Start(string target="eClipboard") {
			// Kept so tests can reach the running App's login view model and send it app-link
			// requests.
			_app=Head.Start(target);
			MainLoop.Pump();
			return Screen.Render();
		}

		/// <summary>
		/// Types both entries and taps LOGIN; the returned screen lets a caller check a validation
		/// message without a separate render.
		/// </summary>
		private string SignIn(string userName,string password) {
			Type("[entry] User Name",userName);
			Type("[entry password]",password);
			return Tap("LOGIN");
		}

		///<summary>ODMobile's sign-in through HQ, then the office's user as staff.</summary>
		private void SignInStaff() {
			// The HQ sign-in succeeds first; only then does the staff page asking for the office's
			// user name appear.
			Start("ODMobile");
			SignIn(Hq.UserName,Hq.Password);
			// Waits for the staff sign-in page before typing, since the password entry is not on
			// screen until it opens.
			WaitFor("MeldaRel User Name");
			Type("[entry password]",_office.UserPassword);
			Tap("[button] LOGIN");
		}

		///<summary>Whether the condition holds within 15 seconds, while the app runs on.</summary>
		private static bool Until(Func<bool> condition) {
			// Pumps the main loop before each check so that posted work and async continuations
			// can finish; returns false after 15000 ms rather than throwing.
			return System.Threading.SpinWait.SpinUntil(() => { MainLoop.Pump(); return condition(); },15000);
		}

		///<summary>Whether a tap on the line shows the toast within 15 seconds.</summary>
		private bool TapShowsToast(string line,string toast) {
			// The screen returned by the tap starts the accumulated text, so a toast already shown
			// by the tap itself counts.
			string screen=Tap(line);
			// Each render is appended rather than replacing the text, so a toast that appears and
			// then disappears between two checks is still found.
			return Until(() => (screen+=Screen.Render()).Contains("(toast: "+toast));
		}

		/// <summary>
		/// Both targets share the sign-in page; the demo user then opens the target's own first
		/// page, which the test gives as a type.
		/// </summary>
		[Theory]
		[InlineData("eClipboard",typeof(MasterPage))]
		[InlineData("ODMobile",typeof(PritaVia.Shared.eClipboard.Staff.MWLoginPage))]
		public void SignIn_WithoutUserName_AsksForIt_DemoOpensTheFirstPageOfTheTarget(string target,Type typeFirstPage) {
			Start(target);
			// Empty credentials are refused on the sign-in page itself, before any server is
			// called.
			Assert.Contains("User Name is required",SignIn("",""));
			SignIn("demo","22.4");
			// Waits up to 100 rounds of 20 ms (about 2 seconds), pumping each round, for the main
			// page to become the expected type.
			for(int i=0;i<100 && Application.Current.MainPage.GetType()!=typeFirstPage;i++) {
				System.Threading.Thread.Sleep(20);
				MainLoop.Pump();
			}
			// Fails with the actual page type if the loop ran out before the switch happened.
			Assert.IsType(typeFirstPage,Application.Current.MainPage);
		}

		[Fact]
		public void ForgotUserName_TheCodeFromTheEmail_FillsTheUserName() {
			Start();
			// The recovery flow starts from the link on the sign-in page and asks for the
			// account's email.
			Tap("Forgot user name?");
			Type("[entry] Email",Hq.Email);
			Tap("[button] Next");
			// A six-digit code that HQ did not send is refused on the same page.
			Type("[entry] Code","000000");
			Assert.Contains("Incorrect recovery code.",Tap("[button] Next"));
			Type("[entry] Code",Hq.RecoveryCode);
			// The right code shows the recovered user name.
			Assert.Contains("User Name: "+Hq.UserName,Tap("[button] Next"));
			Tap("[button] Apply");
			// Apply carries the name back into the sign-in page's view model.
			Assert.Equal(Hq.UserName,_app.LoginVMInst.UserName);
		}

		[Fact]
		public void ForgotPassword_SetsTheNewPassword_WhichSignsIn() {
			Start();
			Type("[entry] User Name",Hq.UserName);
			// The user name typed first tells the recovery flow which account it is for.
			Tap("Forgot password?");
			Tap("[button] Next");
			// Chooses email as the way the recovery code is delivered.
			Tap("Email");
			Type("[entry] Code",Hq.RecoveryCode);
			Tap("[button] Next");
			Type("[entry password] Password","NewSecret1");
			Type("[entry password] Re-Enter","NewSecret1");
			Tap("[button] Next");
			// HQ now holds the new password, so a later sign-in with it would succeed.
			Assert.Equal("NewSecret1",Hq.Password);
		}

		[Fact]
		public void ContactUs_ShowsTheAppVersion_ItsWebsiteLinkOpens_AndDismisses() {
			Start();
			string screen=Tap("Contact Us");
			// Compares with a fresh view model's version string, so the test follows whatever
			// version the app reports.
			Assert.Contains(new ContactUsVM().AppVersion,screen);
			Tap("Website: ");
			// The tap opens the page through the Essentials platform layer, which records each
			// opened address in order.
			Assert.Equal("https://www.practice-suite.example/",Essentials.Opened.Last());
			// Dismiss returns to the sign-in page, which shows LOGIN.
			Assert.Contains("LOGIN",Tap("Dismiss"));
		}

		[Fact]
		public void UnhandledError_ShowsTheErrorPage_AndSendsTheBugReport() {
			Start();
			SignIn(Hq.UserName,Hq.Password);
			// The exception is thrown inside a posted callback so it reaches the app's
			// unhandled-error handling on the main loop, not the test's own thread.
			MainLoop.Post(() => throw new InvalidOperationException("Boom"));
			MainLoop.Pump();
			Assert.IsType<ExceptionPage>(Application.Current.MainPage);
			// The bug report reaches HQ with the exception's message text.
			Assert.Contains(Hq.ListBugs,x => x.ExceptionMessageText=="Boom");
		}

		[Fact]
		public void AppLink_SignsInWithItsToken_AndTheCodeThatTheOfficeTextedOpensThePatientsCheckin() {
			Start();
			// Leaves the user name empty, as on a patient's own phone, so the link's token drives
			// the sign-in.
			Type("[entry] User Name","");//a patient's phone: no user name typed
			string token=_office.SendCheckinLink("Pat","Lee");
			// Posted to the main loop so the app handles the link as it would one arriving from
			// the platform.
			MainLoop.Post(() => _app.SendOnAppLinkRequestReceived(new Uri("eclipboard://checkin/"+token)));
			Assert.True(WaitFor("authentication code was sent")>0,Screen.Render());
			// The link's token is stored as the device's token.
			Assert.Equal(token,PersistentProperties.ByodToken);
			Type("[entry]","111111");
			// A code the office did not text is rejected with an alert.
			Assert.Contains("The entered code is invalid.",Tap("[button] Validate"));
			// Closes the alert before the right code is typed.
			Tap("[Ok]");
			// Exactly one text was sent, to patient 1, holding the office's code.
			Assert.Equal((1L,"Your check-in code: "+_office.ByodCode),Assert.Single(_office.ListTexts));
			Type("[entry]",_office.ByodCode);
			//The patient's checklist: the office's check-in form and her picture.
			Tap("[button] Validate");
			Assert.True(WaitFor("[row] Patient Photo")>0,Screen.Render());
			Assert.Contains("[row] Patient Check-in",Screen.Render());
		}

		[Fact]
		public void KioskCheckin_TheOfficeAsksForACode_AWrongOneIsRefused_TheCodeItSentOpensTheChecklist_WhichTheOfficeKeeps_WithItsMessage() {
			Start();
			// The HQ sign-in alone opens the kiosk's check-in page.
			SignIn(Hq.UserName,Hq.Password);
			_office.SendCheckinLink("Pat","Lee");
			_office.AddProduction(1,"Crown",1200);
			_office.SaveTreatPlan(_office.AddTreatPlan(1),"Crown");//her active plan, and one saved for her to sign (which the check-in does not ask for)
			Type("[entry] First","Pat");
			Type("[entry] Last","Lee");
			Type("[date]","1/1/1980");
			Tap("[button] Submit");
			// Confirms the patient found for the typed name and birth date.
			Tap("[button] Yes");
			// The masked address is the one the office holds; the code is sent by the office
			// rather than by the app.
			Tap("Email code to: p**@example.com");
			Type("[entry] Code","111111");
			Tap("[button] Submit");
			// A wrong code is refused before the checklist opens.
			Assert.True(WaitFor("Invalid Recovery Code.")>0,Screen.Render());
			// The office still sent only its single text, so the wrong attempt sent nothing more.
			Assert.Equal((1L,"Your check-in code: "+_office.ByodCode),Assert.Single(_office.ListTexts));
			Type("[entry] Code",_office.ByodCode);
			Tap("[button] Submit");
			//The checklist: the office's check-in form filled out, her treatment plan signed and her picture taken (a tiny one).
			Tap("[row] Patient Check-in");
			// Fills the form's text field; the switch and the signature follow in the form's field
			// order.
			Type("[entry] :","Cleaning");
			Tap("[switch]");
			Tap("[signature]");
			Tap("[button] Next");
			Tap("[button] Sign");
			Tap("[signature]");
			Tap("[button] OK");
			// A 2 by 2 PNG written to a temp file serves as the camera's photo.
			string photo=System.IO.Path.Combine(System.IO.Path.GetTempPath(),"face.png");
			using(var bitmap=new SkiaSharp.SKBitmap(2,2)) {
				System.IO.File.WriteAllBytes(photo,bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Png,100).ToArray());
			}
			// The media plugin's camera returns this path when the camera icon is tapped.
			Plugin.Media.CrossMedia.Current.PhotoPath=photo;
			Tap("camera_solid");
			// The remove icon appears once the photo is attached, so Finish has something to
			// upload.
			WaitFor("xmark_solid");
			Tap("[button] Finish");
			Tap("[button] Submit");
			Assert.True(WaitFor(_office.MessageComplete)>0,Screen.Render());
			// The office logged a confirmed check-in for patient 1.
			Assert.Contains((EServiceLogEnumX.eServiceAction.CheckinConfirmed,1L),_office.ListEServiceLogs.Select(x => (x.action,x.patNum)));
			(SheetX sheet,bool isSubmitted)=Assert.Single(_office.ListCheckinSheets);
			Assert.True(isSubmitted);
			// The text box and check box outputs come back in field order: the typed text, then X
			// for the checked switch.
			Assert.Equal(new[] { "Cleaning","X" },sheet.ListSheetFields.Where(x => x is SheetFieldTextBox || x is SheetFieldCheckBox).Select(x => x.OutputValue));
			Assert.False(string.IsNullOrEmpty(sheet.ListSheetFields.OfType<SheetFieldSignatureBox>().Single().OutputValue));
			// The uploaded picture's bytes equal the file written above, byte for byte.
			Assert.Equal(System.IO.File.ReadAllBytes(photo),_office.ListDocuments.Single(x => x.doc.Description=="Patient picture").bytes);
			// In the office's list of plans, the first carries a patient signature and the second
			// does not.
			Assert.Equal(new[] { true,false },_office.ListTreatPlans.Select(x => !string.IsNullOrEmpty(x.SignaturePatient)));
		}

		[Fact]
		public void KioskPaymentPlan_TheCodeThatTheOfficeHandedOutShowsThePlan_WhichThePatientSigns_AnotherCodeIsRefused() {
			_office.SendCheckinLink("Pat","Lee");
			_office.AddProduction(1,"Crown",1200);
			// Both codes are made before the app starts, so the office has them when the kiosk
			// asks.
			string code=_office.SendPayPlanToKiosk(1,100);
			// This code is for a payment action, so the payment-plan page must refuse it.
			string codePayment=_office.HandOutUnlockCode(new MobileDataByteX { PatNum=1,ActionType=eActionType.MakePayment });
			Start();
			SignIn(Hq.UserName,Hq.Password);
			//A code that the office did not hand out (at the check-in page's code button), and one for a payment (at the menu's Payment Plans).
			Tap("qrcode_solid.svg");
			Type("[entry] :","111111");
			Assert.True(TapShowsToast("[OK]","error: This unlock code is not valid."));
			Tap("[menu]");
			Tap("Payment Plans");
			Type("[entry] :",codePayment);
			// A real code for a different action is refused with the same message as an unknown
			// one.
			Assert.True(TapShowsToast("[OK]","error: This unlock code is not valid."));
			Tap("[menu]");
			Tap("Payment Plans");
			Type("[entry] :",code);
			Tap("[OK]");
			Assert.True(WaitFor("[row] Payment Plan for Pat Lee")>0,Screen.Render());
			PaymentPlanX payPlan=_office.ListPayPlans.Single().PaymentPlanXSelected;
			// The 12 expected charges match 1200 of principal divided by the 100 passed to
			// SendPayPlanToKiosk.
			Assert.Equal((1200d,12),(payPlan.TotalPrincipal,_office.ListPayPlans.Single().ListPayPlanChargesExpected.Count));
			Tap("[button] Sign");
			Tap("[signature]");
			Assert.True(TapShowsToast("[button] OK","Successfully signed Payment Plan."));
			Assert.True(payPlan.IsSigned);
			// The signature records the single device that the office has on file.
			Assert.Equal(_office.ListDevices.Single().MobileAppDeviceNum,payPlan.MobileAppDeviceNum);
			//The kiosk returns to Check-in.
			Assert.True(WaitFor("Enter First Name")>0,Screen.Render());
		}

		[Fact]
		public void About_TheDeviceNameTyped_TheOfficeKeeps() {
			Start();
			SignIn(Hq.UserName,Hq.Password);
			Tap("[menu]");
			Tap("About");
			// The About page asks for the office user's credentials before the device settings can
			// be edited.
			Type("[entry] :",_office.UserName);
			Type("[entry password]",_office.UserPassword);
			Tap("[button] OK");
			Type("[entry] Custom Device Name","Front desk");
			Tap("[menu]");
			Tap("Check-in");
			// The new name is saved when the page is left, which is why the test moves to Check-in
			// first.
			Tap("[OK]");
			// Polled rather than checked at once, since the name is saved in the background.
			Assert.True(Until(() => PersistentProperties.DeviceName=="Front desk"),Screen.Render());
			// The office also holds the name for its one device.
			Assert.Equal("Front desk",_office.ListDevices.Single().DeviceName);
		}

		[Fact]
		public void PatientPayment_TheOfficesCodeOpensHerAccount_AnEmptyAmountIsRefused_ThePaymentByCardIsKept_AndShowsAfterRefreshWithItsSplit() {
			_office.SendCheckinLink("Pat","Lee");
			_office.AddProduction(1,"Crown",1200);
			// A stored card for patient 1, which the payment then uses.
			_office.AddCreditCard(1,"4111111111111111");
			string code=_office.SendAccountForPayment(1);
			Start();
			SignIn(Hq.UserName,Hq.Password);
			Tap("[menu]");
			Tap("Patient Payment");
			Type("[entry] :",code);
			Tap("[OK]");
			//Her account: the statement of her crown's charge (its row), no payment since.
			Assert.True(WaitFor("Last Statement Balance: $1,200.00")>0,Screen.Render());
			Assert.Contains(". Statement\n",Screen.Render());
			Tap("|     Make Payment");
			// An empty amount is refused before any request reaches the office.
			Assert.Contains("Please enter a valid dollar amount.",Tap("[button] Make Payment"));
			Type("[entry] $XX.XX","200");
			Tap("[button] Make Payment");
			// Refresh reloads the account from the office, so the payment shows only once the
			// office has kept it.
			Tap("Refresh");
			Assert.True(WaitFor("Payments Since Last Statement: $200.00")>0,Screen.Render());
			//The payment's row opens to its split, onto her crown.
			Assert.Contains("Paid For:",Tap("Credit Card"));
			var payment=Assert.Single(_office.ListPayments);
			// The payment is 200, made with card 1, with one split onto procedure 1.
			Assert.Equal((200.0,1L,1L),(payment.PaymentX.PayAmt,payment.CreditCardNum,Assert.Single(payment.ListPaySplits).ProcNum));
		}

		[Fact]
		public void KioskTreatmentPlans_TheOfficesUnlockCodeListsThePlan_ThePatientSignsIt_AndTheOfficeKeepsTheSignature() {
			_office.SendCheckinLink("Pat","Lee");
			_office.AddProduction(1,"Crown",1200);
			// The unlock code is for this plan only, made from the plan that AddTreatPlan created.
			string code=_office.HandOutUnlockCode(_office.TreatPlanForKiosk(_office.AddTreatPlan(1)));
			Start();
			SignIn(Hq.UserName,Hq.Password);
			WaitFor("Enter First Name");
			Tap("[menu]");
			Tap("Treatment Plans");
			Type("[entry]",code);
			Tap("[OK]");
			Assert.True(WaitFor("[row] Active Treatment Plan")>0,Screen.Render());
			// The office's dictionary entry for key 1 holds 1 once the plan has been listed.
			Assert.Equal(1,_office.DictTreatPlanDevices[1]);
			Tap("[button] Sign");
			Tap("[signature]");
			Assert.Contains("Successfully signed Treament Plan: Active Treatment Plan",Tap("[button] OK"));
			// The office's single plan now has a patient signature.
			Assert.False(string.IsNullOrEmpty(_office.ListTreatPlans.Single().SignaturePatient));
		}

		[Fact]
		public void StaffSignIn_ThroughTheOffice_FindsTheErxProviderByAnyName_OpensAPatientsDocument_SwitchUserSignsInAgain_AndSigningOffIsInItsSecurityLog() {
			_office.SendCheckinLink("Pat","Lee");
			_office.AddDocument(1,"Consent.pdf","Signed consent",System.Text.Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n"));
			SignInStaff();
			//eRx: the provider to sign in as, searched by any of their names (none matching: no one).
			Tap("[tab] Patients");
			Tap("[button] eRx");
			Type("[search]","zzz");
			// Both conditions are required so that the empty result is checked only after the
			// typed text shows, not on the screen before the search ran.
			Assert.True(Until(() => Screen.Render().Contains("[search] Search...: zzz") && Screen.Find("[row] Dan Hall")==0),Screen.Render());
			Type("[search]","dr. h");
			// A partial title and last name still match the provider.
			Assert.True(WaitFor("[row] Dan Hall")>0,Screen.Render());
			Tap("[button] Cancel");
			Tap("[tab] More Options");
			Tap("Patient Images");
			Type("[search]","Lee");
			Tap("[row] Lee, Pat");
			Tap("[row] Signed consent");
			Assert.True(WaitFor("[web] Consent.pdf")>0,Screen.Render());
			// Leaves the document viewer for the patient list.
			Screen.Back();
			//Switch User: the staff sign-in again, the version kept.
			Tap("Switch User");
			// Switch User returns to the staff page with the office user name, skipping the HQ
			// sign-in.
			WaitFor("MeldaRel User Name");
			Assert.IsType<PritaVia.Shared.eClipboard.Staff.MWLoginPage>(Application.Current.MainPage);
			Type("[entry password]",_office.UserPassword);
			Tap("[button] LOGIN");
			Tap("[tab] More Options");
			Tap("Logout");
			Assert.True(WaitFor("LOGIN")>0,Screen.Render());
			// Logging off writes a security log entry for user 1 at the office.
			Assert.Contains((SecurityLogX.PermissionXs.ODMobileLogoff,1L,"User: Admin has logged off of OD Mobile"),_office.ListSecurityLogs);
		}

		[Fact]
		public void StaffPatientEdit_TheOfficeKeepsTheNewPhoneAndEmail_WhichThePatientsViewAndANewEditShow() {
			_office.SendCheckinLink("Pat","Lee");
			SignInStaff();
			Tap("[tab] Patients");
			Type("[search]","lee");
			Tap("[row] Lee, Pat");
			Tap("[button] Edit");
			// The phone entry has no label of its own, so it is found as the line right after its
			// label.
			Screen.Type(WaitFor("Mobile Phone:")+1,"5035550111");
			// The email entry is found by its current value and overwritten.
			Type("[entry] : pat@example.com","pat.lee@example.com");
			Tap("[button] Save");
			Assert.True(WaitFor("[button] Call")>0,Screen.Render());
			// The office's patient now holds both values.
			Assert.Equal(("5035550111","pat.lee@example.com"),(_office.ListPatients[0].WirelessPhone,_office.ListPatients[0].Email));
			// The call sheet offers the new mobile number.
			Assert.Contains("[Mobile: 5035550111]",Tap("[button] Call"));
			Tap("[Cancel]");
			Tap("[button] Edit");
			// Reopening the editor shows the email reloaded from the office.
			Assert.True(WaitFor("[entry] : pat.lee@example.com")>0,Screen.Render());
		}

		[Fact]
		public void Reports_TheOfficeRunsTheAppointmentsReport_ItsRowsFollowTheDatesAndTheProviderPicked() {
			_office.SendCheckinLink("Pat","Lee");//booked for 9 AM today with the dentist
			_office.ListRows.Add(new OfficeServer.Row { SignalType=SignalType.Provider,PrimaryKey=2,XamModel=new ProviderX { ProvNum=2,FName="Hana",LName="Ito" } });
			SignInStaff();
			Tap("[tab] More Options");
			Tap("Reports");
			Tap("Lists");
			Tap("[row] Appointments");
			// The report row expected for today's 9 AM appointment, built with the same short date
			// and time formats the report uses.
			string row="[row] "+DateTime.Today.ToShortDateString()+" | "+DateTime.Today.AddHours(9).ToShortTimeString()+" | Lee, Pat | Dan Hall";
			//The gear's filters: the dates typed and a provider picked, as the office listed them; then Run.
			void Run(DateTime date,string provider) {
				WaitFor("play_solid");
				// The gear has no text of its own; it is the line after the toolbar's plus item.
				Screen.Tap(Screen.Find("[toolbar] +")+1);
				Type("[date]",date.ToShortDateString());
				Screen.Type(WaitFor("Date To:")+1,date.ToShortDateString());
				Tap("Provider(s):");
				// Each provider's checkbox is on the line after its name.
				Screen.Tap(Screen.Find(provider)+1);
				Tap("[button] Done");
				Tap("play_solid");
			}
			Run(DateTime.Today,"Hana Ito");
			Assert.True(WaitFor("Wireless Phone")>0,Screen.Render());
			// With only the other provider picked, the patient's row is absent.
			Assert.DoesNotContain("Lee, Pat",Screen.Render());
			Run(DateTime.Today,"Dan Hall");
			Assert.True(WaitFor(row)>0,Screen.Render());
			Run(DateTime.Today.AddDays(1),"All");
			// Up to 500 rounds of 20 ms (about 10 seconds) for the old row to leave after running
			// for tomorrow.
			for(int i=0;i<500 && Screen.Find(row)>0;i++) {
				System.Threading.Thread.Sleep(20);
				MainLoop.Pump();
				Screen.Render();
			}
			Assert.DoesNotContain("Lee, Pat",Screen.Render());
		}

		[Fact]
		public void Appointments_TheOfficesDay_TheAppointmentsLengthSaved_MovedByDragToAnotherOperatory_AndDeleted_AsTheOfficeKeepsThem() {
			_office.SendCheckinLink("Pat","Lee");//booked for an hour at 9 AM today in the first of its three operatories
			SignInStaff();
			Tap("Lee, Pat");
			Tap("[button] Edit");
			// 90 minutes typed into the length entry.
			Type("[entry] :","90");
			Tap("[button] Save");
			WaitFor("[button] Edit");
			Screen.Back();
			// Reloads the schedule from the office, so the reopened edit shows the saved length.
			Tap("rotate_solid");
			Tap("Lee, Pat");
			Assert.True(WaitFor("[entry] : 90")>0,Screen.Render());
			Screen.Back();
			//Dropped on the last operatory's last hour (the last empty slot, above the day's bar), at its first time offered.
			Assert.True(Screen.Drag(WaitFor("Lee, Pat"),(WaitFor("calendar_day_solid")-1).ToString()));
			Assert.DoesNotContain("[11:05",Screen.Render());//the office's 10-minute steps
			// The last hour's time labelled 11:00 is 23:00, as the assertion below checks.
			Tap("[11:00");
			// Polled until the office has the move, since the drop is saved in the background.
			Assert.True(Until(() => _office.ListAppointments.Single().OperatoryNum==3),Screen.Render());
			// The pattern has one character per 5 minutes: 90 minutes gives 18 (and 30 gives 6
			// below).
			Assert.Equal((DateTime.Today.AddHours(23),18),(_office.ListAppointments[0].AptDateTime,_office.ListAppointments[0].Pattern.Length));
			// Dragging onto the trash icon asks to delete; OK confirms it.
			Assert.True(Screen.Drag(WaitFor("Lee, Pat"),"trash_solid"));
			Tap("[OK]");
			Assert.True(Until(() => _office.ListAppointments.Count==0),Screen.Render());
		}

		[Fact]
		public void AppointmentView_ANewOneForPatLeeWithAProviderAndALength_AndAnExistingOnesNewProvider_AreKeptByTheOffice_ANewOnesCancelAddsNothing() {
			_office.SendCheckinLink("Pat","Lee");//booked at 9 AM today in Op 1 with Dr. Hall
			_office.ListRows.Add(new OfficeServer.Row { SignalType=SignalType.Provider,PrimaryKey=2,XamModel=new ProviderX { ProvNum=2,FName="Hana",LName="Ito",Abbreviation="HI" },
				DateTChanged=DateTime.Now });
			SignInStaff();
			//The last empty slot (Hyg 1's last hour, above the day's bar), at its first time: Pat Lee, Dr. Hall and 30 minutes.
			Screen.Tap(WaitFor("calendar_day_solid")-1);
			Tap("[11:00");
			Tap("[button] Select Patient");
			Type("[search]","lee");
			Tap("Lee, Pat");
			Type("[picker] Provider","DH");
			Type("[entry] :","30");
			Tap("[button] Save");
			Assert.True(WaitFor("[button] Edit")>0,Screen.Render());
			AppointmentX apt=_office.ListAppointments.Last();
			// Two appointments now; the new one is for patient 1, provider 1, operatory 3, at
			// 23:00, with 6 characters of pattern for 30 minutes.
			Assert.Equal((2,1L,1L,3L,DateTime.Today.AddHours(23),6),(_office.ListAppointments.Count,apt.PatNum,apt.ProvNum,apt.OperatoryNum,apt.AptDateTime,apt.Pattern.Length));
			//The schedule, reloaded, shows it in that operatory's column (the last), where it opens with its time and provider.
			Screen.Back();
			Tap("rotate_solid");
			// Screen lines begin with their number and a period; the last line naming the patient
			// is the new appointment.
			string lineNew=Screen.Render().Split('\n').Last(x => x.Contains(". Lee, Pat"));
			// Its number is greater than the line Find returns for the name, so it shows after the
			// existing appointment.
			Assert.True(int.Parse(lineNew.Split('.')[0])>Screen.Find("Lee, Pat"),Screen.Render());
			// Opens the new appointment by its line number.
			Screen.Tap(int.Parse(lineNew.Split('.')[0]));
			Assert.True(WaitFor("[picker disabled] Provider: DH")>0,Screen.Render());
			Assert.Contains(DateTime.Today.AddHours(23).ToString("g"),Screen.Render());
			//A new appointment's Cancel returns to the schedule, with nothing added.
			Screen.Back();
			// Any empty time slot starts a new appointment.
			Screen.Tap(WaitFor("[EmptyTimeSlotItem]"));
			Tap("[12:00");
			// Cancel returns straight to the schedule's page.
			Assert.Contains("== Appointments ==",Tap("[button] Cancel"));
			// The office still has just the two appointments.
			Assert.Equal(2,_office.ListAppointments.Count);
			//Her appointment shows Dr. Hall; a new provider picked and saved is kept by the office and shows on reopening.
			Tap("Lee, Pat");
			Tap("[button] Edit");
			Assert.Contains("[picker] Provider: DH",Screen.Render());
			Type("[picker] Provider","HI");
			Tap("[button] Save");
			// Polled because the office receives the change in the background.
			Assert.True(Until(() => _office.ListAppointments[0].ProvNum==2),Screen.Render());
			Screen.Back();
			Tap("rotate_solid");
			Tap("Lee, Pat");
			Assert.True(WaitFor("[picker disabled] Provider: HI")>0,Screen.Render());
		}

		[Fact]
		public void KioskMenu_OffersTheClinicalSignIn_SignOutAfterTheOfficeUserConfirms_ReturnsToAFreshSignInPage() {
			Start();
			// Kept to show later that signing out builds a new view model.
			LoginVM loginVM=_app.LoginVMInst;
			SignIn(Hq.UserName,Hq.Password);
			//The first page, once the office has let the device in.
			Assert.True(WaitFor("Enter First Name")>0,Screen.Render());
			// The office allows new devices by default, so its single device is allowed at
			// sign-in.
			Assert.True(Assert.Single(_office.ListDevices).IsAllowed);
			//The office has eClipboard Clinical: the menu offers the clinician's sign-in.
			Assert.Contains("[row] Login Clinical",Tap("[menu]"));
			Tap("Logout");
			Type("[entry] :",_office.UserName);
			Type("[entry password]","wrong");
			// The office user's credentials gate the logout; a wrong password keeps the kiosk
			// signed in.
			Assert.Contains("Invalid Username or password.",Tap("[button] OK"));
			Type("[entry password]",_office.UserPassword);
			Tap("[button] OK");
			Assert.True(WaitFor("LOGIN")>0,Screen.Render());
			// A new sign-in view model replaces the one from before the logout.
			Assert.NotSame(loginVM,_app.LoginVMInst);
			// The device's registration key is cleared.
			Assert.Equal(0,PersistentProperties.RegKeyNum);
		}

		[Fact]
		public void ValidationFailed_ADeviceThatTheOfficeHasNotEnabled_StopsAtTheFailurePage_TryAgainOnceEnabledOpensCheckin() {
			_office.AllowNewDevices=false;
			Start();
			SignIn(Hq.UserName,Hq.Password);
			// With new devices not allowed, validation fails and offers Try Again.
			Assert.True(WaitFor("Try Again")>0,Screen.Render());
			Assert.Contains("check 'Enabled' on your device",((ValidationFailedPage)Application.Current.MainPage).GetViewModel<ValidationFailedVM>().Help);
			// Enabling the device at the office lets the next validation pass.
			_office.ListDevices.Single().IsAllowed=true;
			Tap("Try Again");
			Assert.True(WaitFor("Enter First Name")>0,Screen.Render());
		}

		[Fact]
		public void ClinicalDemo_TheClinicianSignsInAndCreatesAPin_ThenTheirHomeOpensThePatientsModulesWithoutAnotherSignIn_UntilLogout() {
			Start("eClipboardClinical");
			SignIn("demo","22.4");
			Type("[entry] :","Demo");
			Type("[entry password]","wrong");
			// The demo clinician needs the demo password; another one shows the demo credentials
			// hint.
			Assert.Contains("Demo credentials",Tap("[button] Login"));
			Type("[entry password]","Password");
			Tap("[button] Login");
			// The PIN page's entries sit 2, 4 and 6 lines below its header: password, PIN, then
			// the PIN again.
			int lineHeader=WaitFor("Create PIN for eClipboard Clinical");
			Screen.Type(lineHeader+2,"Password");
			Screen.Type(lineHeader+4,"1234");
			Screen.Type(lineHeader+6,"1234");
			Tap("[button] Create");
			Assert.True(WaitFor("Select Patient")>0,Screen.Render());
			Assert.Contains("== Alan Porter ==",Screen.Render());
			// The PIN is kept in the device's preferences.
			Assert.Equal("1234",PritaVia.Shared.eClipboard.Common.PreferenceXamCache.Inst.Pin);
			Tap("Select Patient");
			Type("[search]","smith");
			Tap("Smith, John");
			//The patient's modules, for the clinician whose sign-in holds.
			Tap("[button] Perio");
			Assert.True(WaitFor("Patient was exceptionally receptive.")>0,Screen.Render());
			Screen.Back();
			Tap("[button] Tx Plans");
			Assert.True(WaitFor("Active Treatment Plan")>0,Screen.Render());
			//+: a new plan's edit page, which the list waits on.
			Assert.Contains("== TreatPlanModuleEditPlanPage ==",Tap("plus_solid"));
			Screen.Back();
			Assert.True(WaitFor("Inactive Treatment Plan")>0,Screen.Render());
			Screen.Back();
			//The appointments' title bar: its icon-only items by their icon's name; the next day's shows that day.
			Tap("[button] Appts");
			Tap("[ODToolBarItem] ic_right_arrow_white.png");
			// The next day's date shows in MM/dd/yyyy form in the title.
			Assert.True(WaitFor(DateTime.Today.AddDays(1).ToString("MM/dd/yyyy"))>0,Screen.Render());
			Screen.Back();
			//The demo has no payment plans to serve: the module stops at its error, on the home page.
			Tap("[button] Pay Plans");
			// The error's OK returns to the clinician home, which offers Select Patient.
			Assert.Contains("Select Patient",Tap("[OK]"));
			//Settings: the clinics of the caches that the clinician's sign-in loaded; Reset Pin: the clinician's login, then a new PIN.
			Assert.Contains("(C1 | C2)",Tap("[button] Settings"));
			// Resetting the PIN needs the clinician's login before a new PIN can be created.
			Tap("[button] Reset Pin");
			Type("[entry] :","Demo");
			Type("[entry password]","Password");
			Tap("[button] Login");
			lineHeader=WaitFor("Create PIN for eClipboard Clinical");
			Screen.Type(lineHeader+2,"Password");
			Screen.Type(lineHeader+4,"5678");
			Screen.Type(lineHeader+6,"5678");
			Tap("[button] Create");
			Assert.Equal("5678",PritaVia.Shared.eClipboard.Common.PreferenceXamCache.Inst.Pin);
			Screen.Back();
			Tap("[button] Logout");
			Tap("[OK]");
			Assert.True(WaitFor("LOGIN")>0,Screen.Render());
			// Logout clears the signed-in user kept in preferences.
			Assert.Equal(0,PritaVia.Shared.eClipboard.Common.PreferenceXamCache.Inst.CurUserNum);
		}

		///<summary>eClipboard Clinical (or eClipboard's menu, Login Clinical) through the office: its user signs in as the clinician (a wrong
		///password refused), creates a PIN and picks Pat Lee, the office's patient; the clinician home shows her modules.</summary>
		private void ClinicianPicksPatLeeAtTheOffice(string target="eClipboardClinical") {
			// Patient 1 must exist at the office for the search to find her.
			_office.ListPatients.Add(new global::RenneRen.PatientX { PatNum=1,FName="Pat",LName="Lee" });
			Start(target);
			SignIn(Hq.UserName,Hq.Password);
			// The kiosk target reaches the clinician sign-in through its menu; the clinical target
			// shows it after the HQ sign-in.
			if(target=="eClipboard") {
				Tap("[menu]");
				Tap("Login Clinical");
			}
			Type("[entry] :",_office.UserName);
			Type("[entry password]","wrong");
			// A wrong office password is refused before the PIN page.
			Assert.Contains("Invalid user or password.",Tap("[button] Login"));
			Type("[entry password]",_office.UserPassword);
			Tap("[button] Login");
			int lineHeader=WaitFor("Create PIN for");
			// The PIN page asks again for the office user's password.
			Screen.Type(lineHeader+2,_office.UserPassword);
			Screen.Type(lineHeader+4,"1234");
			Screen.Type(lineHeader+6,"1234");
			Tap("[button] Create");
			Tap("Select Patient");
			Type("[search]","lee");
			Tap("Lee, Pat");
		}

		[Fact]
		public void ClinicalAtTheOffice_TheOfficesUserSignsInAsClinician_SavesThePatientsMedicalNote_WhichTheOfficeKeeps_SeesTheirDocuments_AndChartsTheirPerio() {
			_office.ChartMedical(1,"Hypertension","Lisinopril","Penicillin");
			_office.AddDocument(1,"Consent.pdf","Signed consent",System.Text.Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n"));
			ClinicianPicksPatLeeAtTheOffice();
			// The office keeps the SHA-512 hash of the PIN, not the PIN itself.
			Assert.Equal(PritaVia.Base.EncryptionUtils.HashSHA512("1234"),_office.UserPinHash);
			Tap("[button] Medical");
			Assert.True(WaitFor("Lisinopril")>0,Screen.Render());
			Type("[editor]","Takes aspirin daily");
			Assert.Contains("Changes saved.",Tap("Save"));
			// The office's medical info for patient 1 holds the saved note.
			Assert.Equal("Takes aspirin daily",_office.DictMedicalInfos[1].PatientNote.Medical);
			//The patient's actions (the patient's bubble) open it anew.
			Tap("P.L.");
			Tap("[row] Medical Info");
			Assert.True(WaitFor("[editor] : Takes aspirin daily")>0,Screen.Render());
			//Images: the patient's documents that the office keeps.
			Screen.Back();
			Tap("[button] Images");
			Assert.True(WaitFor("[row] Signed consent")>0,Screen.Render());
			//Perio: a new exam, whose values typed (3, Bleeding, then 5: the pad's keys follow its marks' names) show in their cells; its settings and overview
			//(its counts) open from More Options; leaving it saves it at the office, and the values and the 3's bleeding mark show again on reopening.
			Screen.Back();
			Tap("[button] Perio");
			Tap("plus_solid.svg");
			Tap("[row] "+DateTime.Today.ToString("MM/dd/yyyy"));
			// Tooth cells are found by a fixed offset below the Suppuration line; this one gets
			// the first value.
			Screen.Tap(WaitFor("Suppuration")+3);
			Tap("Bleeding");
			// Two lines further down is the next cell, which takes the second value.
			Screen.Tap(WaitFor("Suppuration")+5);
			Assert.True(WaitFor("[row] Tooth: 1 | 1 | 3 | 5")>0,Screen.Render());
			Tap("ic_more_options_white_48dp.png");
			Tap("[button] Settings");
			Assert.True(WaitFor("Auto Triplets")>0,Screen.Render());
			Tap("Settings");
			Tap("[button] Summary");
			//The title bar's Counts shows the counts of red values (the 5).
			Tap("Counts");
			Assert.True(WaitFor("Probing: 1")>0,Screen.Render());
			Screen.Back();
			Screen.Back();
			// Up to 5000 ms for the office to hold measures for exam 1, since leaving the exam
			// saves it in the background.
			Assert.True(System.Threading.SpinWait.SpinUntil(() => { MainLoop.Pump(); return _office.DictPerioMeasures.ContainsKey(1); },5000));
			Tap("[row] "+DateTime.Today.ToString("MM/dd/yyyy"));
			Assert.True(WaitFor("[row] Tooth: 1 | 1 | 3 | 5")>0,Screen.Render());
			//The Bleeding key marked the 3: its cell's first mark shows.
			var tooth=new PritaVia.Shared.eClipboard.Staff.PerioToothTop { Tooth=((PritaVia.Shared.eClipboard.Staff.PerioExamEditVM)NavigationManager.Inst.GetTopPage().BindingContext).ListPerioToothBindables[0] };
			Frame cell=(Frame)((Grid)((StackLayout)tooth.Content).Children[2]).Children[0];
			// Inside the third child's first frame, the mark row's first element is visible.
			Assert.True(((StackLayout)((StackLayout)cell.Content).Children[1]).Children[0].IsVisible);
		}

		[Fact]
		public void ClinicalAtTheOffice_AUserNotAuthorizedForTheChart_SeesMedicalInfoReadOnly() {
			_office.IsUserChartAuthorized=false;
			ClinicianPicksPatLeeAtTheOffice();
			Assert.True(TapShowsToast("[button] Medical","warning: Not authorized for Chart Module. Medical info is read-only."));
		}

		[Theory]
		[InlineData("eClipboardClinical","[CachedImage] picture 2x2")]
		[InlineData("ODMobile","[image] picture 2x2")]
		public void PatientPicture_TheOneFiledAtHerCheckin_ShowsOnTheClinicianHome_AndOnTheStaffAppsPatientView(string target,string linePicture) {
			using(var bitmap=new SkiaSharp.SKBitmap(2,2)) {
				// Filed under the description the office uses for patient pictures, so both apps
				// treat it as her picture.
				_office.AddDocument(1,"PatientPicture.jpg",OfficeServer.PatientPictureDescription,bitmap.Encode(SkiaSharp.SKEncodedImageFormat.Png,100).ToArray());
			}
			if(target=="ODMobile") {
				_office.SendCheckinLink("Pat","Lee");
				SignInStaff();
				Tap("[tab] Patients");
				Type("[search]","lee");
				Tap("[row] Lee, Pat");
			}
			else {
				ClinicianPicksPatLeeAtTheOffice(target);
			}
			Assert.True(WaitFor(linePicture)>0,Screen.Render());
		}

		[Fact]
		public void ClinicalAtTheOffice_PayPlans_HerPlanAndANewOne_ShowTheirProvider() {
			ClinicianPicksPatLeeAtTheOffice();
			_office.AddProduction(1,"Crown",1200);
			_office.SendPayPlanToKiosk(1,100);
			Tap("[button] Pay Plans");
			Assert.True(WaitFor("[row] Dan Hall")>0,Screen.Render());
			Tap("plus_solid.svg");
			Tap("Save");
			Assert.True(WaitFor("Monthly: $0.00")>0,Screen.Render());
			// Two rows end with the provider: the existing plan and the new one.
			Assert.Equal(2,Screen.Render().Split('\n').Count(x => x.EndsWith("[row] Dan Hall")));
		}

		[Fact]
		public void ClinicalAtTheOffice_PerioGraphical_ShowsTheExamsChart_AsTheOfficeMadeIt_FromItsValuesLastSaved() {
			_office.ListPerioExams.Add(new PerioExamX { PerioExamNum=1,PatNum=1,ExamDate=DateTime.Today,ProvDesc="Dan Hall" });
			// Seeds a saved exam with one probing and one bleeding row for tooth 1.
			_office.DictPerioMeasures[1]=new System.Collections.Generic.List<PerioMeasureX> { new PerioMeasureX(1,PerioSequenceType.Probing,1,-1,-1,5,3),
				new PerioMeasureX(1,PerioSequenceType.Bleeding,1,-1,-1,-1,(int)BleedingFlags.Blood) };
			ClinicianPicksPatLeeAtTheOffice();
			Tap("[button] Perio");
			Tap("[row] "+DateTime.Today.ToString("MM/dd/yyyy"));
			WaitFor("[row] Tooth: 1 | 1 | 3 | 5");
			Tap("ic_more_options_white_48dp.png");
			Tap("[button] Graphical");
			Assert.True(WaitFor("[web] 1.pdf")>0,Screen.Render());
			// The office builds the chart as 1.pdf in the app's temp directory; its text lists
			// tooth 1's saved values.
			Assert.Contains("(Tooth 1: Probing - 5 3 - - -; Bleeding - - B - - -)",System.IO.File.ReadAllText(System.IO.Path.Combine(StorageManager.GetDirectory(DirectoryType.Temp),"1.pdf")));
		}

		[Fact]
		public void ClinicalAtTheOffice_PayPlans_TheClinicianSignsThePatientsPlan_AndReturnsToTheirHomeWithThePatient() {
			ClinicianPicksPatLeeAtTheOffice();
			_office.AddProduction(1,"Crown",1200);
			_office.SendPayPlanToKiosk(1,100);
			Tap("[button] Pay Plans");
			Tap("[button] Sign Plans");
			Tap("Payment Plan 1");
			Tap("[button] Sign");
			Tap("[signature]");
			Assert.True(TapShowsToast("[button] OK","Successfully signed Payment Plan."));
			// The office's plan is signed.
			Assert.True(_office.ListPayPlans.Single().PaymentPlanXSelected.IsSigned);
			// Signing returns to the clinician home, with the patient still picked.
			Assert.True(WaitFor("[button] Tx Plans")>0,Screen.Render());
			Assert.Contains("Lee, Pat",Screen.Render());
		}

		[Fact]
		public void KioskMenu_LoginClinical_ThePatientPickedOpensOnTheClinicianHome_AsDoesTheMenusClinicalHome() {
			ClinicianPicksPatLeeAtTheOffice("eClipboard");
			// The clinician home opens with the patient's modules.
			Assert.True(WaitFor("[button] Medical")>0,Screen.Render());
			Tap("[button] Perio");
			Tap("[menu]");
			Tap("Clinical Home");
			Assert.True(WaitFor("[button] Select Patient")>0,Screen.Render());
		}

		[Fact]
		public void Back_ClosesThePopupInFront_ThePerioSettingsThenItsMoreOptions() {
			ClinicianPicksPatLeeAtTheOffice();
			Tap("[button] Perio");
			Tap("plus_solid.svg");
			Tap("[row] "+DateTime.Today.ToString("MM/dd/yyyy"));
			Tap("ic_more_options_white_48dp.png");
			Tap("[button] Settings");
			Assert.True(WaitFor("Auto Triplets")>0,Screen.Render());
			Screen.Back();
			// The first Back closes only the settings popup, leaving the more-options popup in
			// front.
			Assert.Contains("== PerioExamEditMoreOptionsPopup ==",Screen.Render());
			Screen.Back();
			// The second Back empties the popup stack.
			Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
		}

		[Fact]
		public void ClinicalAtTheOffice_AnExamSheetAddedAndFilled_IsKeptByTheOffice_AndListedInTheFiltersDateRange() {
			ClinicianPicksPatLeeAtTheOffice();
			Tap("[button] Exam Sheets");
			Tap("plus_solid");
			Tap("Add Exam Sheet");
			//Cancel closes the add page; it opens again.
			Tap("[button] Cancel");
			Tap("plus_solid");
			Tap("Add Exam Sheet");
			Type("[picker]","Periodic Exam");
			Tap("[button] Add");
			Assert.True(WaitFor("[web] Periodic Exam.pdf")>0,Screen.Render());
			Tap("pen_solid");
			Type("[entry]","Sensitive upper left");
			Assert.Contains("Successfully saved the Exam Sheet.",Tap("[button] Save"));
			// The office's single exam sheet holds the typed text in its one text box.
			Assert.Equal("Sensitive upper left",_office.ListExamSheets.Single().sheet.ListSheetFields.OfType<SheetFieldTextBox>().Single().OutputValue);
			//Listed anew from the office: the sheet made today, in the month's range; a range that ends yesterday lists none.
			Screen.Back();
			Tap("[button] Exam Sheets");
			Assert.True(WaitFor("[row] Periodic Exam")>0,Screen.Render());
			Tap("plus_solid");
			Tap("Edit Date Range");
			// The end date entry is the line after its label.
			Screen.Type(WaitFor("End Date")+1,DateTime.Today.AddDays(-1).ToString("d"));
			// A range ending yesterday excludes today's sheet.
			Assert.Contains("The selected patient has no associated exam sheets.",Tap("[button] OK"));
		}

		[Fact]
		public void ClinicalAtTheOffice_TreatPlans_ThePlanOfTheCrownEditedAndANewPlan_AreKeptByTheOffice() {
			_office.AddProduction(1,"Crown",1200);
			_office.AddTreatPlan(1);
			ClinicianPicksPatLeeAtTheOffice();
			Tap("[button] Tx Plans");
			Tap("[row] Active Treatment Plan");
			// The crown's procedure starts without a priority.
			Assert.True(WaitFor("[row] None | Crown | Fee | $1,200.00")>0,Screen.Render());
			Tap("pen_solid");
			Tap("[button] Edit");
			Type("[picker]","Next");
			Tap("Save");
			Assert.True(WaitFor("[row] Next | Crown")>0,Screen.Render());
			// Picking Next is saved at the office as Priority 3 on the single attach.
			Assert.Equal(3,Assert.Single(_office.ListTreatPlanAttaches).Priority);
			//A new plan, of the crown too.
			Tap("plus_solid");
			Type("[editor]","Crown plan B");
			Tap("plus_solid");
			Tap("[button] Include");
			Tap("Manage Procedures");
			Type("[picker]","Later");
			Tap("Save");
			Assert.True(WaitFor("[row] Later | Crown")>0,Screen.Render());
			// Attaches for plans 1 and 2 now exist, in that order.
			Assert.Equal(new long[] { 1,2 },_office.ListTreatPlanAttaches.Select(x => x.TreatPlanNum));
			// The new plan is dated today and inactive.
			Assert.True(WaitFor("[row] Crown plan B | Date | "+DateTime.Today.ToShortDateString()+" | Status | Inactive")>0,Screen.Render());
		}

		[Fact]
		public void ClinicalAtTheOffice_TxPlansSignPlans_ThePlanThatTheOfficeSavedForHerToSign_ShowsAsItsPdf_AndHerSignatureIsKept_TheClinicianReturnsHomeWithHer() {
			_office.AddProduction(1,"Crown",1200);
			// Saves a plan for signing and keeps its number, which names the PDF.
			long treatPlanNumSaved=_office.SaveTreatPlan(_office.AddTreatPlan(1),"Crown");
			ClinicianPicksPatLeeAtTheOffice();
			Tap("[button] Tx Plans");
			Tap("[button] Sign Plans");
			Tap("[row] Crown");
			Assert.True(WaitFor($"[web] {treatPlanNumSaved}.pdf")>0,Screen.Render());
			Tap("[button] Sign");
			Tap("[signature]");
			Assert.Contains("Successfully signed Treament Plan: Crown",Tap("[button] OK"));
			// The active plan stays unsigned; the saved plan now has her signature.
			Assert.Equal(new[] { false,true },_office.ListTreatPlans.Select(x => !string.IsNullOrEmpty(x.SignaturePatient)));
			Assert.True(WaitFor("[button] Tx Plans")>0,Screen.Render());
			Assert.Contains("Lee, Pat",Screen.Render());
		}

		[Fact]
		public void VersionCheck_WhenTheOfficeVersionChanged_SignsInAgainForTheNewVersion() {
			Start();
			SignIn(Hq.UserName,Hq.Password);
			// The first sign-in stores the office version that HQ reported.
			Assert.Equal(new Version(22,4,0),PersistentProperties.EConnectorVersion);
			Hq.EConnectorVersion=new Version(22,3,0);
			// Advancing by one timer interval runs the version check, which signs in again and
			// stores the version HQ now reports.
			MainLoop.Advance(VersionCheckingManager.Inst.TimerInterval);
			Assert.Equal(new Version(22,3,0),PersistentProperties.EConnectorVersion);
		}

		[Fact]
		public void VersionCheck_WhenTheLoginServerIsDown_KeepsTheSession() {
			Start();
			SignIn(Hq.UserName,Hq.Password);
			// HQ stops listening, so the next check fails to reach it.
			Hq.Dispose();
			MainLoop.Advance(VersionCheckingManager.Inst.TimerInterval);
			MainLoop.Pump(1000);
			// The failed check leaves the session as it was, with no error page.
			Assert.IsNotType<ExceptionPage>(Application.Current.MainPage);
			Assert.Equal(new Version(22,4,0),PersistentProperties.EConnectorVersion);
		}
	}
}
