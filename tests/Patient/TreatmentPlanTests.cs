using System;
using Platform;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using Xunit;

namespace Tests.Patient {
	///<summary>The patient's treatment plans on the office's device: the menu's Treatment Plans scans the code that the office shows, lists the
	///patient's plans and the patient signs one.</summary>
	public class TreatmentPlanTests : EClipboardAppTest {
		[Fact]
		public void TreatmentPlans_TheScannedCodeListsThePlans_ASignedPlanReturnsToCheckin() {
			EClipboardApp.Start();
			Tap("[menu]");
			Tap("Treatment Plans");
			//The camera reads the code that the office's screen shows.
			Type("[entry]","123456");
			Tap("[OK]");
			//The office sends the patient's second plan a moment later.
			for(int i=0;i<100 && _screen.Find("Treatment Plan 2")==0;i++) {
				System.Threading.Thread.Sleep(100);
				MainLoop.Pump();
				_screen.Render();
			}
			Assert.Contains("[row] Treatment Plan 1",_screen.Render());
			Assert.Contains("[row] Treatment Plan 2",_screen.Render());
			Tap("[button] Sign");
			Assert.Contains("Patient Signature...",_screen.Render());
			Tap("[button] OK");
			//A blank signature signs nothing.
			Assert.Contains("Treatment Plans",_screen.Render());
			Tap("[button] Sign");
			Sign();
			Assert.Contains("(toast: Successfully signed Treament Plan: Treatment Plan 1)",Tap("[button] OK"));
			Assert.IsType<CheckinPage>(EClipboardApp.TopPage);
		}
	}
}
