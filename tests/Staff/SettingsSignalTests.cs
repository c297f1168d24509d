using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Tests.ODMobile;
using Xunit;

namespace Tests.Staff {
	///<summary>The signals that the staff app polls after its sign-in refresh the caches that its pages read.</summary>
	public class SettingsSignalTests {
		///<summary>The office's answer to the next poll: the pharmacies now are 1 (renamed) and 3 (new); 2 was removed.</summary>
		private class OfficeSignals : ISignalProcessing {
			public Task<MobileCacheResultX> GetSignals(SignalRequestX signalRequestX) {
				MobileCacheResultX result=new MobileCacheResultX();
				result.ListSignalXs.Add(new SignalX { SignalType=SignalType.Pharmacy,ListPrimaryKeys=new List<long> { 1,3 },
					ListTags=new List<XamModel> { new PharmacyX { PharmacyNum=1,StoreName="Main St North" },new PharmacyX { PharmacyNum=3,StoreName="Oak Ave" } } });
				return Task.FromResult(result);
			}
		}

		[Fact]
		public void Signals_APolledPharmacyChange_RefreshesThePharmacyCache() {
			ODMobileApp.Start(container => {
				container.Register<IMWLogin,MWLoginDemo>();
				container.Register<ISignalProcessing,OfficeSignals>();
			});
			//As the staff sign-in starts them: the caches of the demo office, then the signal processor.
			Platform.MainLoop.Run(CacheManagerAbs<ODMCacheManager>.Inst.Init());
			Injection.ResolveCache<PharmacyCache>().Init(new MobileCacheResultX { ListSignalXs=new List<SignalX> { new SignalX { SignalType=SignalType.Pharmacy,
				ListPrimaryKeys=new List<long> { 1,2 },ListTags=new List<XamModel> { new PharmacyX { PharmacyNum=1,StoreName="Main St" },new PharmacyX { PharmacyNum=2,StoreName="Elm St" } } } } });
			//The signals ask for the day that the appointments tab shows.
			new AppointmentsVM();
			try {
				Platform.MainLoop.Run(ODMSignalProcessor.Inst.Init());
				Platform.MainLoop.Run(ODMSignalProcessor.Inst.WaitForOneCycle());
				Assert.Equal(new[] { "Main St North","Oak Ave" },Injection.ResolveCache<PharmacyCache>().GetAll().Select(x => x.StoreName).OrderBy(x => x));
			}
			finally {
				Platform.MainLoop.Run(ODMSignalProcessor.Inst.End());
				Platform.MainLoop.Run(CacheManagerAbs<ODMCacheManager>.Inst.End());
			}
		}
	}
}
