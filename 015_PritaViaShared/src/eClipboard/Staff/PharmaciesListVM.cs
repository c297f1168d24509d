/*
 * Fills a bindable pharmacy list from the pharmacy cache with either every pharmacy or only those
 * linked to the current clinic. Setting ShowAllPharmacies rebuilds the list, and signals rebuild
 * it only when the cache reports modified keys.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class PharmaciesListVM : ViewModelListBase<PharmacyX>
    {
        public bool ShowAllPharmacies
        {
            get => GetBindableProperty(() => ShowAllPharmacies);

            set
            {
                SetBindableProperty(() => ShowAllPharmacies, value);
                // Runs on every set, including the constructor's, so the list is filled at
                // creation.
                FillPharmacyList();
            }
        }

        public PharmaciesListVM()
        {
            // Without clinics enabled, every pharmacy is shown.
            ShowAllPharmacies = !Injection.ResolveCache<MobileCacheX>().HasClinicsEnabled;
        }

        public override async Task HandleSignals()
        {
            if (Injection.ResolveCache<PharmacyCache>().ListModifiedPKs.IsNullOrEmpty())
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

            // Keeps pharmacies whose clinic list contains the clinic number from preferences.
            ListItems = new CustomObservableCollection<PharmacyX>(Injection.ResolveCache<PharmacyCache>().GetWhere(x
                => x.ListClinicNums.Contains(PreferenceXamCache.Inst.ClinicNum)));
        }
    }
}
