/*
 * Drives the clinic and definition caches from signals built by hand, in the form a cache result
 * carries them. A clinic signal lists every key the server still holds, with only the changed rows
 * as tags. The test checks that Init fills the cache from the signal and that Sync drops keys the
 * server no longer lists and replaces changed rows. It also checks that an unknown key makes Sync
 * return false. For the definition cache it checks the order of a category's items and the
 * exceptions thrown for a missing definition or an unsupported category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaVia.Shared;
using RenneRen;
using Xunit;

namespace Tests.Shared {
	public class CacheTests {
		/// <summary>
		/// listPKs are all the keys the server still has, and arrayClinics are the rows sent with
		/// them. The refresh time is fixed so that the signal tuple can be compared exactly.
		/// </summary>
		private static SignalX SignalClinics(List<long> listPKs,params ClinicX[] arrayClinics) {
			return new SignalX { SignalType=SignalType.Clinic,ListPrimaryKeys=listPKs,ListTags=arrayClinics.Cast<XamModel>().ToList(),TimeRefreshed=new DateTime(2022,4,1,9,0,0) };
		}

		[Fact]
		public void ClinicCache_FillsFromItsSignal_AndSyncsChangesAndRemovals() {
			ClinicCache cache=new ClinicCache();
			MobileCacheResultX result=new MobileCacheResultX();
			// The result holds a definitions signal too, but the clinic checks below look only at
			// the clinic keys and the clinic signal.
			result.ListSignalXs.Add(new SignalX { SignalType=SignalType.Def,ListPrimaryKeys=new List<long>(),ListTags=new List<XamModel> { new DefX { DefNum=1 } } });
			result.ListSignalXs.Add(SignalClinics(new List<long> { 1,2,3 },new ClinicX { ClinicNum=1,Abbr="A" },new ClinicX { ClinicNum=2,Abbr="B" },new ClinicX { ClinicNum=3,Abbr="C" }));
			cache.Init(result);
			Assert.Equal(new long[] { 1,2,3 },cache.ListModifiedPKs.OrderBy(x => x));
			// GetSignalTuple pairs the cache's signal type with the time of the last signal it
			// took.
			Assert.Equal((SignalType.Clinic,new DateTime(2022,4,1,9,0,0)),(cache.GetSignalTuple().Item1,cache.GetSignalTuple().Item2));
			//The server still has 1 and 3, and sends 3 changed: 2 is removed, 3 replaced.
			Assert.True(cache.Sync(SignalClinics(new List<long> { 1,3 },new ClinicX { ClinicNum=3,Abbr="C2" })));
			Assert.Equal(new[] { "A","C2" },cache.GetAll().OrderBy(x => x.ClinicNum).Select(x => x.Abbr));
			// Sync starts the modified keys afresh rather than adding to the 1,2,3 from Init: the
			// replaced key 3 comes first, then the removed key 2.
			Assert.Equal(new long[] { 3,2 },cache.ListModifiedPKs);
			Assert.False(cache.LastCacheChange.IsFullCacheRefresh);
			//A key the server has and the cache never got asks for a full refresh.
			Assert.False(cache.Sync(SignalClinics(new List<long> { 1,3,4 })));
			// ClearCacheChanges empties the modified keys once the changes have been taken.
			cache.ClearCacheChanges();
			Assert.Empty(cache.ListModifiedPKs);
		}

		[Fact]
		public void DefCache_ListsACategoryInItemOrder_AndRefusesOtherCategories() {
			DefCache cache=new DefCache();
			MobileCacheResultX result=new MobileCacheResultX();
			result.ListSignalXs.Add(new SignalX { SignalType=SignalType.Def,ListPrimaryKeys=new List<long> { 1,2,3 },ListTags=new List<XamModel> {
				new DefX { DefNum=1,Category=DefCat.MiscColors,ItemOrder=1,ItemName="Bleeding" },
				new DefX { DefNum=2,Category=DefCat.MiscColors,ItemOrder=0,ItemName="First" },
				new DefX { DefNum=3,Category=DefCat.ImageCats,ItemOrder=0,ItemName="Photos" } } });
			cache.Init(result);
			// Items of a category come in ItemOrder: DefNum 2 (order 0) comes before DefNum 1
			// (order 1), whatever their key order.
			Assert.Equal(new[] { "First","Bleeding" },cache.GetAllForCategory(DefCat.MiscColors).Select(x => x.ItemName));
			Assert.Equal("Bleeding",cache.MiscColorPerioBleeding.ItemName);
			// The cache has no definition for this property, so reading it throws.
			Assert.Throws<ApplicationException>(() => cache.MiscColorPerioPlaque);
			// Categories the cache does not handle throw rather than return an empty list.
			Assert.Throws<NotImplementedException>(() => cache.GetAllForCategory(DefCat.BlockoutTypes));
		}
	}
}
