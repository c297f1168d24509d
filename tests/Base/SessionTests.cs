using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PritaVia.Base;
using Xunit;

namespace Tests.Base {
	public class SessionTests {
		[Fact]
		public void VersionCheck_RunsOnceWhenTheTimerRunsOut_AndNotAfterStop() {
			int countChecks=0;
			VersionCheckingManager manager=new VersionCheckingManager { TimerInterval=TimeSpan.FromMilliseconds(50),OnTimerExpired=() => Interlocked.Increment(ref countChecks) };
			manager.StartTimer();
			Thread.Sleep(300);
			Assert.Equal(1,countChecks);
			manager.StartTimer();
			manager.StopTimer();
			Thread.Sleep(150);
			Assert.Equal(1,countChecks);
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
			Assert.Equal(new[] { "version cleanup True","version cleanup False","login page: No access" },listSteps);
			Assert.Null(LogoutEvents.OnVersionedLogout);
		}
	}
}
