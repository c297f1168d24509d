/*
 * Holds a pharmacy list for binding and rebuilds it from the pharmacy cache, either in full or
 * only with pharmacies whose clinic list contains the stored clinic number. Setting
 * ShowAllPharmacies rebuilds the list at once, and HandleSignals rebuilds it only when the cache
 * reports modified pharmacy keys.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Threading.Tasks;

namespace PritaVia.Shared.MobileWeb
{
    public class PharmaciesListVM : ViewModelListBase<PharmacyX>
    {
        public bool ShowAllPharmacies
        {
            get => GetBindableProperty(() => ShowAllPharmacies, false);
            set
            {
                SetBindableProperty(() => ShowAllPharmacies, value);
                // Runs on every set, so the list is rebuilt even when the value does not change.
                FillPharmacyList();
            }
        }

        public PharmaciesListVM()
        {
            // Going through the setter fills the list on construction; without clinics enabled,
            // every pharmacy is shown.
            ShowAllPharmacies = !CacheManager.Inst.MobileCacheX.HasClinicsEnabled;
        }

        public override async Task HandleSignals()
        {
            // With no modified pharmacy keys, the current list is kept and nothing is rebuilt.
            if (CacheManager.Inst.PharmacyCache.ListModifiedPKs.IsNullOrEmpty())
            {
                return;
            }

            FillPharmacyList();
        }

        private void FillPharmacyList()
        {
            if (ShowAllPharmacies)
            {
                ListItems = new CustomObservableCollection<PharmacyX>(Injection.ResolveCache<PharmacyCache>().GetAll());
                return;
            }

            // Each rebuild replaces ListItems with a new collection rather than editing the
            // existing one.
            ListItems = new CustomObservableCollection<PharmacyX>(Injection.ResolveCache<PharmacyCache>().GetWhere(x =>
                x.ListClinicNums.Contains(PreferenceXamCache.Inst.ClinicNum)
            ));
        }

    }
}
