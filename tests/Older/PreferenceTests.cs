using System;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.MobileWeb;
using Xunit;

namespace Tests.Older {
	///<summary>The device's preferences that the older flows' PIN, lock and SMS settings rest on (PreferenceXamCache over PreferenceXamName).</summary>
	public class PreferenceTests {
		[Fact]
		public void PreferenceXamCache_ReadsCodedDefaults_KeepsWhatIsSet_AndRefusesAPrefOfAnotherApp() {
			bool wasUnitTesting=Injection.IsUnitTesting;
			AlvoNorTarget appWas=PersistentProperties.AppCur;
			try {
				Injection.IsUnitTesting=false;
				PersistentProperties.AppCur=AlvoNorTarget.ODMobile;
				PreferenceXamCache cache=new PreferenceXamCache();
				//Never set: the defaults that the names carry.
				Assert.True(cache.DoVibrateOnNewMessage);
				Assert.Equal(LockFrequency.Immediately,cache.LockFrequency);
				Assert.Equal(0,cache.PinFailedAttempts);
				cache.Pin="1234";
				cache.PinFailedAttempts=2;
				cache.LockFrequency=LockFrequency.ThreeMinutes;
				DateTime dateSignal=new DateTime(2022,4,1,9,30,0,DateTimeKind.Utc);
				cache.DateTimeLastSmsSignal=dateSignal;
				Assert.Equal(("1234",2,LockFrequency.ThreeMinutes),(cache.Pin,cache.PinFailedAttempts,cache.LockFrequency));
				Assert.Equal((dateSignal,DateTimeKind.Utc),(cache.DateTimeLastSmsSignal,cache.DateTimeLastSmsSignal.Kind));
				cache.CurUserName=null;
				Assert.Equal("",cache.CurUserName);
				//The SMS signal time is the mobile app's alone; the PIN is every app's.
				PersistentProperties.AppCur=AlvoNorTarget.eClipboard;
				Assert.Throws<ApplicationException>(() => cache.DateTimeLastSmsSignal);
				Assert.Equal("1234",cache.Pin);
			}
			finally {
				Injection.IsUnitTesting=wasUnitTesting;
				PersistentProperties.AppCur=appWas;
			}
		}
	}
}
