/*
 * Checks two session pieces driven through the test main loop. The version-check timer fires once
 * per start after its interval. Logout runs the version cleanup and the login page in a set order.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using Xunit;

namespace Tests.Base {
	public class SessionTests {
		[Fact]
		public void VersionCheck_RunsOnceWhenTheTimerRunsOut_AndNotAfterStop() {
			TestPlatform.Init();
			int countChecks=0;
			VersionCheckingManager manager=new VersionCheckingManager { TimerInterval=TimeSpan.FromMinutes(10),OnTimerExpired=() => countChecks++ };
			manager.StartTimer();
			Platform.MainLoop.Advance(TimeSpan.FromMinutes(9));
			Assert.Equal(0,countChecks);
			// After 9 minutes plus 2, the loop stands at 11 minutes, past the 10-minute interval,
			// so the check runs once.
			Platform.MainLoop.Advance(TimeSpan.FromMinutes(2));
			Assert.Equal(1,countChecks);
			Platform.MainLoop.Advance(TimeSpan.FromMinutes(20));//a one-time timer: no second check
			Assert.Equal(1,countChecks);
			manager.StartTimer();
			manager.StopTimer();
			Platform.MainLoop.Advance(TimeSpan.FromMinutes(20));
			Assert.Equal(1,countChecks);
			// ForceOnExpired runs the check with no timer running, raising the count from 1 to 2.
			manager.ForceOnExpired().Wait();
			Assert.Equal(2,countChecks);
		}

		[Fact]
		public void Logout_SwitchUserKeepsTheVersion_AFullLogoutReturnsToTheLoginWithTheError() {
			List<string> listSteps=new List<string>();
			LogoutEvents.SetStartLogout(error => { listSteps.Add("login page: "+error); return Task.CompletedTask; });
			LogoutEvents.SetVersionedLogout(isVersionedLogoutOnly => { listSteps.Add("version cleanup "+isVersionedLogoutOnly); return Task.CompletedTask; });
			LogoutEvents.Logout(null,true).Wait();
			Assert.Equal(new[] { "version cleanup True" },listSteps);
			Assert.NotNull(LogoutEvents.OnVersionedLogout);
			LogoutEvents.Logout(null,false,"No access").Wait();
			// A full logout runs the version cleanup with False before the login page gets the
			// error. It then clears OnVersionedLogout, so a later logout needs it set again.
			Assert.Equal(new[] { "version cleanup True","version cleanup False","login page: No access" },listSteps);
			Assert.Null(LogoutEvents.OnVersionedLogout);
		}
	}
}
