/*
 * Lets the user pick one provider from a list handed in at construction. ListProviders keeps the
 * full list, and FilteredListProviders holds what is shown, narrowed by SearchTextChanged as the
 * text changes. Tapping an item stores the matching provider in SelectedProvider and closes the
 * popup, so the caller reads SelectedProvider once the popup is gone.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamPage(28, false)]
	public class ProviderSelectVM : ViewModelBase
	{
		public string SearchText
		{
			get => GetBindableProperty(() => SearchText);
			set => SetBindableProperty(() => SearchText, value);
		}

		public List<ProviderX> ListProviders
		{
			get => GetBindableProperty(() => ListProviders, new List<ProviderX>());
			set => SetBindableProperty(() => ListProviders, value);
		}

		public List<ProviderX> FilteredListProviders
		{
			get => GetBindableProperty(() => FilteredListProviders, new List<ProviderX>());
			set => SetBindableProperty(() => FilteredListProviders, value);
		}


		public ProviderX SelectedProvider
		{
			get => GetBindableProperty(() => SelectedProvider, null);
			set => SetBindableProperty(() => SelectedProvider, value);
		}

		string _previousSearchText = "";

		public ProviderSelectVM(List<ProviderX> listProviders)
		{
			this.ListProviders = listProviders;
			// Both properties start out pointing at the same list, so the unfiltered view is the
			// full list itself.
			this.FilteredListProviders = listProviders;
		}

		public IAsyncCommand<ProviderX> ItemSelectedCommand => SetCommandReentranceBlockAsync(() => ItemSelectedCommand, async searchResult =>
		{
			// Looks the provider up by ProvNum in the full list; Find yields null when none
			// matches.
			SelectedProvider = ListProviders.Find(x => x.ProvNum == searchResult.ProvNum);
			await NavigationManager.Inst.PopPopupAsync();
		});

		public IAsyncCommand SearchTextChanged => SetCommandReentranceAllowAsync(() => SearchTextChanged, async () =>
		{
			if (SearchText == _previousSearchText || (string.IsNullOrWhiteSpace(SearchText) && string.IsNullOrWhiteSpace(this._previousSearchText))) //because extra calls are made inconsistently
				return;
			_previousSearchText = SearchText;

			FilteredListProviders = await FilterProviderList(SearchText);
		});

		public IAsyncCommand CancelTappedCommand => SetCommandReentranceBlockAsync(() => CancelTappedCommand, async () =>
		{
			await NavigationManager.Inst.PopPopupAsync();
		});

		public override async Task OnDisappearing()
		{
			await Task.FromResult<object>(null);
		}

		async Task<List<ProviderX>> FilterProviderList(string searchText)
		{
			// Null or empty text restores the full list without filtering.
			if (searchText.IsNullOrEmpty())
				return ListProviders;

			// Matching is case-insensitive on any of five name fields and runs on a worker thread;
			// for example "sm" keeps a provider whose LName is "Smith".
			return await Task.Run(() => ListProviders.FindAll(x => x.DisplayName.ToLower().Contains(searchText.ToLower())
									|| x.FName.ToLower().Contains(searchText.ToLower())
									|| x.LName.ToLower().Contains(searchText.ToLower())
									|| x.PreferredName.ToLower().Contains(searchText.ToLower())
									|| x.Abbreviation.ToLower().Contains(searchText.ToLower())));
		}
	}
}
