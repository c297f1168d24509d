/*
 * Tests the PIN sign-in view model: a wrong PIN adds an error and raises the stored failure count
 * by one, and once the count reaches the limit even the right PIN is refused.
 */
using CodeBase;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Staff;
using Tests.ODMobile;
using Xunit;

namespace Tests.eClipboard {
	///<summary>The staff sign-in with a PIN (MWLoginVM).</summary>
	public class StaffSignInTests {
		[Fact]
		public void PinSignIn_AWrongPinIsRefusedAndCounted_AndAfterTheLimitEvenTheRightOne() {
			ODMobileApp.Start(container => container.Register<IMWLogin,MWLoginDemo>());
			//A staff member signed in on this device before and set the PIN 1234.
			PreferenceXamCache.Inst.CurUserName="doctordemo";
			PreferenceXamCache.Inst.CurUserNum=1;
			PreferenceXamCache.Inst.IsPinEnabled=true;
			PreferenceXamCache.Inst.Pin=EncryptionUtils.HashSHA512("1234");
			PreferenceXamCache.Inst.PinFailedAttempts=0;
			MWLoginVM vm=new MWLoginVM();
			Assert.True(vm.DoesUserHavePin);
			vm.Pin="9999";
			// Runs the async command to completion on the main loop, so the asserts see its errors
			// and the updated count.
			Platform.MainLoop.Run(vm.LoginCommand.ExecuteAsync());
			Assert.Contains("Invalid pin.",vm.Errors);
			Assert.Equal(1,PreferenceXamCache.Inst.PinFailedAttempts);
			// Jumps the count straight to the limit instead of repeating wrong tries.
			PreferenceXamCache.Inst.PinFailedAttempts=MWLoginVM.MaxPinAttempts;
			vm.Pin="1234";
			Platform.MainLoop.Run(vm.LoginCommand.ExecuteAsync());
			Assert.StartsWith("Max pin attempts reached",vm.Errors[0]);
		}
	}
}
