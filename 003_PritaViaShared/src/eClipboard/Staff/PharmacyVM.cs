/*
 * Holds the pharmacy picked on a split page, reports whether it has enough address data for a map,
 * and offers a command that opens the device's map app at that address. When the pharmacy cache
 * signals changes, it reloads the selection from the cache or clears it if the record was removed.
 */
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using Xamarin.Essentials;
using System.Globalization;

namespace PritaVia.Shared.eClipboard.Staff
{
	[SplitPage(true)]
	public class PharmacyVM : ViewModelBase, ISingleSelectionView<PharmacyX>
	{
		[ODBindableProperty(nameof(IsMapAvailable))]
		public PharmacyX SelectedItem
		{
			get => GetBindableProperty<PharmacyX>(() => SelectedItem);
			set => SetBindableProperty<PharmacyX>(() => SelectedItem, value);
		}

		/// <summary>
		/// Street address and city must both be non-empty; state, zip and store name may be blank.
		/// </summary>
		public bool IsMapAvailable => SelectedItem != null && !string.IsNullOrEmpty(SelectedItem.Address) && !string.IsNullOrEmpty(SelectedItem.City);

		public IAsyncCommand OpenAddressOnMaps => SetCommandReentranceBlockAsync(() => OpenAddressOnMaps, async () =>
		{
			if (SelectedItem == null)
			{
				return;
			}
			// The country comes from the device's current region, not from the pharmacy record.
			var placemark = new Placemark
			{
				CountryName = RegionInfo.CurrentRegion.EnglishName,
				AdminArea = SelectedItem.State,
				Thoroughfare = SelectedItem.Address,
				Locality = SelectedItem.City,
				PostalCode = SelectedItem.Zip,
				FeatureName = SelectedItem.StoreName,
			};
			var options = new MapLaunchOptions { Name = SelectedItem.StoreName };
			await Map.OpenAsync(placemark, options);
		});

		#region Methods - Events

		public override async Task HandleSignals()
		{		
			// Cache changes that do not touch the selected pharmacy's key are ignored.
			if(SelectedItem == null || !Injection.ResolveCache<PharmacyCache>().ListModifiedPKs.Contains(SelectedItem.PharmacyNum)) 
			{
				return;
			}
			var change = Injection.ResolveCache<PharmacyCache>().LastCacheChange;
			// A full refresh or a change to this key replaces the stale object with the cached
			// record.
			if(change.IsFullCacheRefresh || change.ListChangesPKs.Contains(SelectedItem.PharmacyNum)) 
			{
				//will handle appropriate updates if selectedItem was changed
				SelectedItem = Injection.ResolveCache<PharmacyCache>().GetOneByPK(SelectedItem.PharmacyNum);
			}
			else if(change.ListRemovedPKs.Contains(SelectedItem.PharmacyNum)) 
			{
				SelectedItem = null;
				// Only on phones, and only when the More Options tab's top page is an empty
				// content page, is that page popped after the selection is cleared.
				if(!IsRunningOnTablet && NavigationManager.Inst.GetTopPage(TabPageTitles.MoreOptions) is EmptyContentPage) 
				{
					await NavigationManager.Inst.PopAsync(TabPageTitles.MoreOptions);
				}	
			}
		}
		#endregion
	}
}
