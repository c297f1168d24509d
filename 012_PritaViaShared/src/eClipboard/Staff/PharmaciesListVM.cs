/*
 * Keeps a bindable list of pharmacies, either all cached ones or only those linked to the current
 * clinic, and rebuilds it whenever the toggle changes or signals report modified pharmacy keys.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff {
	public class PharmaciesListVM : ViewModelListBase<PharmacyX> {
		public bool ShowAllPharmacies {
			get { return GetBindableProperty(() => ShowAllPharmacies, false); }
			set {
				SetBindableProperty(() => ShowAllPharmacies, value);
				FillPharmacyList();
			}
		}

		public PharmaciesListVM() {
			// Assigning through the property also fills the list on construction; with clinics
			// disabled, every pharmacy is shown.
			ShowAllPharmacies = !CacheManager.Inst.MobileCacheX.HasClinicsEnabled;
		}

		public override async Task HandleSignals() {
			// Skip the rebuild when no pharmacy keys changed.
			if(CacheManager.Inst.PharmacyCache.ListModifiedPKs.IsNullOrEmpty()) {
				return;
			}
			FillPharmacyList();
		}

		private void FillPharmacyList() {
			if(ShowAllPharmacies) {
				ListItems = new CustomObservableCollection<PharmacyX>(Injection.ResolveCache<PharmacyCache>().GetAll());
				return;
			}
			ListItems = new CustomObservableCollection<PharmacyX>(Injection.ResolveCache<PharmacyCache>().GetWhere(x => x.ListClinicNums.Contains(PreferenceXamCache.Inst.ClinicNum)));
		}
	}
}
