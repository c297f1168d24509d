/*
 * Drives the older eClipboard check-in on screen, as signed in to a 19.2 office, through
 * OlderApp's tap, type and wait helpers, and asserts on the rendered screen text: the menu's About
 * and Treatment Plans, the name lookup for today's appointment, and a sheet's fields.
 */
using System.Linq;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xunit;

namespace Tests.Start.Older {
	///<summary>The older check-in (PritaVia.Shared.Checkin), which the office versions 19.2 to 19.4 start on eClipboard.</summary>
	public class OlderCheckinTests : OlderApp {
		[Fact]
		public void MainMenu_AboutShowsTheValidatedDevice_TreatmentPlansOpenWithTheScannedCode() {
			SignIn("eClipboard");
			Tap("[menu]");
			Tap("[row] About");
			Assert.Contains("Device Id: DEBUG_ID",Shows("Device Id"));
			Tap("[menu]");
			Tap("[row] Treatment Plans");
			Type("[entry]","123456");
			Tap("[OK]");
			Assert.Contains("[row] Treatment Plan 1",Shows("Treatment Plan 1"));
			//The office sends the patient's second plan a few seconds later.
			for(int i=0;i<30 && Screen.Find("Treatment Plan 2")==0;i++) {
				// Each pass waits half a second, then waits again for the line; after 30 passes,
				// about 15 seconds, the assert below reports the screen as it last was.
				System.Threading.Thread.Sleep(500);
				Shows("Treatment Plan 2");
			}
			Assert.Contains("[row] Treatment Plan 2",Screen.Render());
		}

		[Fact]
		public void Checkin_RefusesAPatientWithNoAppointment_AndGivesTheRightOneTheChecklist() {
			SignIn("eClipboard");
			Type("[entry] First","John");
			Type("[entry] Last","Doe");
			Tap("[button] Submit");
			// Only the last name is retyped below; the first name typed before stays in its entry.
			Assert.Contains("Unable to find your appointment",Shows("Unable to find"));
			Type("[entry] Last","Smith");
			Tap("[button] Submit");
			Assert.Contains("with Doctor Demo?",Shows("Is your appointment"));
			Tap("[button] Yes");
			string screen=Shows("[row] Patient Info");
			Assert.Contains("[row] Medical History",screen);
			Assert.Contains("[row] HIPAA",screen);
			Assert.Contains("[row] Patient Photo",screen);
		}

		[Fact]
		public void Sheet_ShowsEachFieldKind_KeepsWhatIsFilled_AndGoesOnOnlyOnceSigned() {
			SignIn("eClipboard");
			Type("[entry] First","John");
			Type("[entry] Last","Smith");
			Tap("[button] Submit");
			Tap("[button] Yes");
			string screen=Tap("[row] Patient Info");
			Assert.Contains("Patient Information",screen);
			Assert.Contains("[entry] : John",screen);
			Assert.Contains("[date]",screen);
			Assert.Contains("Add +",screen);
			Assert.Contains("Please sign",screen);
			Type("[editor]","Cleaning");
			Type("[picker]","Email");
			Tap("[switch] off");
			// The two spaces in "[radio  ]" are an unselected button; once tapped it renders as
			// "[radio x]", as checked after Previous.
			Tap("[radio  ] Text");
			//Unsigned: the signature is required, the sheet stays.
			Assert.Contains("1/4",Tap("[button] Next"));
			// The pad is found in the logical tree of the page shown; Single fails if the sheet
			// holds no pad or more than one.
			SignaturePadView pad=Descendants(PageShown).OfType<SignaturePadView>().Single();
			// A two-point stroke fills the pad without a finger, so Next now moves on to sheet 2
			// of 4.
			pad.AddStroke(new[] { new Point(1,1),new Point(40,20) });
			Assert.Contains("2/4",Tap("[button] Next"));
			// Previous returns to sheet 1, whose entries must still hold the editor text, the
			// picker choice, the switch turned on and the radio selected.
			screen=Tap("[button] Previous");
			Assert.Contains("[editor] : Cleaning",screen);
			Assert.Contains("[picker] : Email",screen);
			Assert.Contains("[switch] on",screen);
			Assert.Contains("[radio x] Text",screen);
		}
	}
}
