/*
 * Keeps a bindable list of pharmacies from the pharmacy cache, either all of them or only those
 * linked to the clinic saved in preferences, and rebuilds it when the toggle changes or a signal
 * pass finds modified pharmacy keys.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class PharmaciesListVM : ViewModelListBase<PharmacyX>
    {
        public bool ShowAllPharmacies
        {
            get => GetBindableProperty(() => ShowAllPharmacies, false);
            set
            {
                // Stored first because FillPharmacyList reads this property to pick the filter.
                SetBindableProperty(() => ShowAllPharmacies, value);
                FillPharmacyList();
            }
        }

        /// <summary>
        /// Setting the property also fills the list during construction.
        /// </summary>
        public PharmaciesListVM()
        {
            //Show all pharmacies by default if clinics are not enabled
            ShowAllPharmacies = !Injection.ResolveCache<MobileCacheX>().HasClinicsEnabled;
        }

        public override async Task HandleSignals()
        {
            //check if any of the pharmacy are modified
            if (!Injection.ResolveCache<PharmacyCache>().ListModifiedPKs.IsNullOrEmpty())
            {
                // Any modification rebuilds the whole list.
                FillPharmacyList();
            }
        }

        private void FillPharmacyList()
        {
            // Each call replaces ListItems with a new collection.
            if (ShowAllPharmacies)
                ListItems = new CustomObservableCollection<PharmacyX>(Injection.ResolveCache<PharmacyCache>().GetAll());
            else
                ListItems = new CustomObservableCollection<PharmacyX>(
                        Injection.ResolveCache<PharmacyCache>().GetWhere(x => x.ListClinicNums.Contains(PreferenceXamCache.Inst.ClinicNum)));
        }
    }
}
