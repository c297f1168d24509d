using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Common;
using Xunit;
using ViewManager = PritaVia.Shared.eClipboard.ViewManager;

namespace Tests.ODMobile {
	public class FileListTests {
		[Fact]
		public void FileList_OfAPatientWithoutDocuments_SaysSoAndListsNone() {
			ODMobileApp.Start(container => new InjectionWeb().Register(true,container));
			//The categories of the office's definitions, as the staff sign-in loads its caches.
			var cacheDefs=new DefCache();
			cacheDefs.Init(ODMobileApp.Run(Injection.Resolve<IMWLogin>().GetMobileCache(new List<long>(),1)));
			Injection.RegisterCaches(cacheDefs);
			Platform.DeviceServices.Toasts.Clear();
			//As More Options' Patient Images opens it for the patient chosen.
			var page=ViewManager.FileViewerVC.GetPrimaryPage(out FileListVM vm,async docX => await ViewManager.GetSelectedDocument(docX,null),false);
			vm.PatNum=1;
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(page));
			Assert.Contains("Patient doesn't have any documents or images.",Platform.DeviceServices.Toasts);
			Assert.Empty(vm.ListCatDocs.SelectMany(x => x));
		}
	}
}
