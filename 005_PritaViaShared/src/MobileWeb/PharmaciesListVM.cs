/*
 * Fills a bindable list from the pharmacy cache, holding either every pharmacy or only those whose
 * clinic list contains the preferred clinic, and refills it when the toggle changes or cached
 * pharmacies are modified.
 */
using PritaVia.Base;
using RenneRen;
using PritaViaCommon;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared.MobileWeb {
	public class PharmaciesListVM:ViewModelListBase<PharmacyX> {
		public bool ShowAllPharmacies {
			get { return GetBindableProperty(() => ShowAllPharmacies); }
			set {
				SetBindableProperty(() => ShowAllPharmacies, value);
				FillPharmacyList();
			}
		}

		public PharmaciesListVM():base() {
			// Going through the setter also fills the list during construction. Without clinics
			// enabled, all pharmacies are shown.
			ShowAllPharmacies=!CacheManager.Inst.MobileCacheX.HasClinicsEnabled;
		}

		public override async Task HandleSignals() {
			// Skips the rebuild when no pharmacy keys were modified.
			if(CacheManager.Inst.PharmacyCache.ListModifiedPKs.IsNullOrEmpty()) {
				return;
			}			
			FillPharmacyList();
		}

		private void FillPharmacyList() {
			if(ShowAllPharmacies) {
				ListItems=new CustomObservableCollection<PharmacyX>(CacheManager.Inst.PharmacyCache.GetAll());
				return;
			}
			ListItems=new CustomObservableCollection<PharmacyX>(CacheManager.Inst.PharmacyCache.GetWhere(x => x.ListClinicNums.Contains(PreferenceXamCache.Inst.ClinicNum)));
		}
	}
}
