using System;
using Platform;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using Xunit;

namespace Tests.Patient {
	///<summary>A patient's check-in on their own device (BYOD): the code texted to the patient opens their checklist; a wrong code is refused.</summary>
	public class ByodValidationTests : EClipboardAppTest {
		[Fact]
		public void ByodValidation_AWrongCodeIsRefused_TheTextedCodeOpensTheChecklist() {
			EClipboardApp.Start();
			//As the master page starts a BYOD session: the office texts the patient of the link a code.
			var taskCode=Injection.Resolve<ICheckinStart>().SendByod2FactorAuth("link token");
			MainLoop.Run(taskCode);
			NavigationManager.Inst.SetDetailPage(new ByodValidationPage(taskCode.Result.Item1,taskCode.Result.Item2,0));
			MainLoop.Pump();
			_screen.Render();
			Type("[entry]","11111");
			Assert.Contains("ALERT Invalid: The entered code is invalid.",Tap("[button] Validate"));
			Tap("[Ok]");
			Assert.IsType<ByodValidationPage>(EClipboardApp.TopPage);
			Type("[entry]",taskCode.Result.Item2);
			Tap("[button] Validate");
			CheckinChecklistVM vm=Assert.IsType<CheckinChecklistPage>(EClipboardApp.TopPage).GetViewModel<CheckinChecklistVM>();
			Assert.Equal(500,vm.Checkin.Patient.PatNum);
		}
	}
}
