/*
 * Shows one selected pharmacy, opens its address in the device's map app and keeps the selection
 * in step with the pharmacy cache. OpenAddressOnMaps builds a placemark from the selected item and
 * passes it to Map.OpenAsync. HandleSignals reloads the item when the cache refreshes or changes
 * it, or clears it when it is removed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using Xamarin.Essentials;

namespace PritaVia.Shared.eClipboard.Staff {
    [SplitPage(true)]
    public class PharmacyVM : ViewModelBase, ISingleSelectionView<PharmacyX> {
        [ODBindableProperty(new string[] { nameof(IsMapAvailable) })]
        public PharmacyX SelectedItem { get => GetBindableProperty(() => SelectedItem, null); set => SetBindableProperty(() => SelectedItem, value); }

        /// <summary>
        /// Only address and city are required; for example, a pharmacy with an address but an empty
        /// city gives false, however complete its state and zip are.
        /// </summary>
        public bool IsMapAvailable => SelectedItem != null && !string.IsNullOrEmpty(SelectedItem.Address) && !string.IsNullOrEmpty(SelectedItem.City);
        public IAsyncCommand OpenAddressOnMaps => SetCommandReentranceBlockAsync(() => OpenAddressOnMaps, async () => {
            if (SelectedItem == null) return;

            Placemark placemark = new Placemark();
            // The country comes from the device's current region, not from the pharmacy record.
            placemark.CountryName = System.Globalization.RegionInfo.CurrentRegion.EnglishName;
            placemark.AdminArea = SelectedItem.State;
            placemark.Thoroughfare = SelectedItem.Address;
            placemark.Locality = SelectedItem.City;
            placemark.PostalCode = SelectedItem.Zip;
            placemark.FeatureName = SelectedItem.StoreName;
            MapLaunchOptions options = new MapLaunchOptions { Name = SelectedItem.StoreName };

            await Map.OpenAsync(placemark, options);
        });

        #region Signal Handling
        public override async Task HandleSignals() {
            if (SelectedItem == null) return;
            // Only signals that touch the selected pharmacy's key go further.
            if (!Injection.ResolveCache<PharmacyCache>().ListModifiedPKs.Contains(SelectedItem.PharmacyNum)) return;

            CacheChange lastCacheChange = Injection.ResolveCache<PharmacyCache>().LastCacheChange;

            // A full refresh is checked first, so the removal branch below runs only for partial
            // cache changes.
            if (lastCacheChange.IsFullCacheRefresh || lastCacheChange.ListChangesPKs.Contains(SelectedItem.PharmacyNum)) {
                SelectedItem = Injection.ResolveCache<PharmacyCache>().GetOneByPK(SelectedItem.PharmacyNum, true, null);
                return;
            }

            if (lastCacheChange.ListRemovedPKs.Contains(SelectedItem.PharmacyNum)) {
                SelectedItem = null;
                // On phones, an EmptyContentPage left on top of the MoreOptions tab is popped once
                // the selection is cleared.
                if (!IsRunningOnTablet) {
                    if (NavigationManager.Inst.GetTopPage(TabPageTitles.MoreOptions) is EmptyContentPage) {
                        await NavigationManager.Inst.PopAsync(TabPageTitles.MoreOptions);
                    }
                }
                return;
            }
        }
        #endregion
    }
}
