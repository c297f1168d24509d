using System;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Staff;
using TinyIoC;
using Tests.ODMobile;

namespace Tests.Staff {
	///<summary>The staff app as the demo sign-in leaves it: the demo services that InjectionWeb registers (and those given in their place)
	///and the caches that the sign-in loads.</summary>
	public static class StaffApp {
		public static void Start(Action<TinyIoCContainer> registerServices=null) {
			ODMobileApp.Start(container => {
				new InjectionWeb().Register(true,container);
				registerServices?.Invoke(container);
			});
			//A fresh device's clinic and appointment view (the preferences outlive a test or run that picks others).
			PritaVia.Shared.PreferenceXamCache.Inst.ClinicNum=0;
			PritaVia.Shared.PreferenceXamCache.Inst.ApptViewNum=0;
			Platform.MainLoop.Run(CacheManagerAbs<ODMCacheManager>.Inst.Init());
		}
	}
}
