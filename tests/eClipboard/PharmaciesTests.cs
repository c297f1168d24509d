using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Tests.ODMobile;
using Xunit;

namespace Tests.eClipboard {
	///<summary>The staff app's pharmacies: the list shows those of the clinic signed in to, or all of them when asked.</summary>
	public class PharmaciesTests {
		[Fact]
		public void Pharmacies_ListTheClinicsOnes_OrAllOnRequest() {
			ODMobileApp.Start();
			//The office's pharmacies as the sign-in's cache brings them: one for each of two clinics.
			MobileCacheResultX result=new MobileCacheResultX { MobileCache=new MobileCacheX { HasClinicsEnabled=true } };
			result.ListSignalXs.Add(new SignalX { SignalType=SignalType.Pharmacy,ListPrimaryKeys=new List<long> { 1,2 },ListTags=new List<XamModel> {
				new PharmacyX { PharmacyNum=1,StoreName="Main St",ListClinicNums=new List<long> { 1 } },
				new PharmacyX { PharmacyNum=2,StoreName="Elm St",ListClinicNums=new List<long> { 2 } } } });
			PharmacyCache cachePharmacies=new PharmacyCache();
			cachePharmacies.Init(result);
			Injection.RegisterCaches(cachePharmacies,result.MobileCache);
			PreferenceXamCache.Inst.ClinicNum=2;
			PharmaciesListVM vm=new PharmaciesListVM();
			Assert.Equal(new[] { "Elm St" },vm.ListItems.Select(x => x.StoreName));
			vm.ShowAllPharmacies=true;
			Assert.Equal(new[] { "Elm St","Main St" },vm.ListItems.Select(x => x.StoreName).OrderBy(x => x));
		}
	}
}
