using PritaVia.Base;
using RenneRen;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamPage(26, false)]
    public class ProviderSelectVM : ViewModelBase
    {
        /// <summary>
        /// The search text bound to a SearchBar.
        /// </summary>
        public string SearchText
        {
            get => GetBindableProperty(() => SearchText, null);
            set => SetBindableProperty(() => SearchText, value);
        }

        /// <summary>
        /// A complete list of the providers in the db.
        /// </summary>
        public List<ProviderX> ListProviders
        {
            get => GetBindableProperty(() => ListProviders, new List<ProviderX>());
            set => SetBindableProperty(() => ListProviders, value);
        }

        /// <summary>
        /// The list of providers that match the search query.
        /// </summary>
        public List<ProviderX> FilteredListProviders
        {
            get => GetBindableProperty(() => FilteredListProviders, new List<ProviderX>());
            set => SetBindableProperty(() => FilteredListProviders, value);
        }

        /// <summary>
        /// The selected provider.
        /// </summary>
        public ProviderX SelectedProvider
        {
            get => GetBindableProperty(() => SelectedProvider, null);
            set => SetBindableProperty(() => SelectedProvider, value);
        }

        /// <summary>
        /// Starts as "" so that an initial null or blank SearchText is treated as unchanged and
        /// leaves the full list showing.
        /// </summary>
        private string _previousSearchText = "";

        public ProviderSelectVM(List<ProviderX> listProviders)
        {
            ListProviders = listProviders;
            // Both properties start as the same list instance, so the unfiltered view is the full
            // list until a search runs.
            FilteredListProviders = listProviders;
        }

        /// <summary>
        /// The command for when a provider is tapped from the list, and passes the provider to the popup close function.
        /// </summary>
        public IAsyncCommand<ProviderX> ItemSelectedCommand => SetCommandReentranceBlockAsync(() => ItemSelectedCommand, async (searchResult) =>
        {
            // Look up the provider in ListProviders by ProvNum rather than keeping the tapped
            // item, so SelectedProvider is always an instance from the full list, or null if that
            // number is not in it.
            SelectedProvider = ListProviders.Find(x => x.ProvNum == searchResult.ProvNum);
            await NavigationManager.Inst.PopPopupAsync(); //Puts the provider back in the ClickboardReportListVM so it can set the ProviderX for the report request.
        });

        /// <summary>
        /// Command for when text in the entry box above the list has changed.
        /// </summary>
        public IAsyncCommand SearchTextChanged => SetCommandReentranceAllowAsync(() => SearchTextChanged, async () =>
        {
            // Null, empty and whitespace-only text count as the same query, so going from null to
            // "" or "  " does not trigger a new filter pass.
            if (SearchText == _previousSearchText || (string.IsNullOrWhiteSpace(SearchText) && string.IsNullOrWhiteSpace(_previousSearchText)))
            {
                return; //Make sure the search text actually changed or is different.
            }
            // Record the text before the await so a second change arriving while this filter runs
            // compares against the newest text.
            _previousSearchText = SearchText;
            // Reentrance is allowed here, so several filter passes may overlap and the one that
            // finishes last sets the list.
            FilteredListProviders = await FilterProviderList(SearchText);
        });

        /// <summary>
        /// The command for when the X is tapped to close the popup.
        /// </summary>
        public IAsyncCommand CancelTappedCommand => SetCommandReentranceBlockAsync(() => CancelTappedCommand, async () =>
        {
            await NavigationManager.Inst.PopPopupAsync();
        });

        /// <summary>
        /// Overridden OnDisappearing. Does nothing, as this popup does not need to hide itself when a new popup is pushed on top of it.
        /// </summary>
        public override async Task OnDisappearing()
        {
            await Task.FromResult<object>(null);
        }

        /// <summary>
        /// Allows the list to be filterable. Called when the SearchText is updated.
        /// </summary>
        /// <param name="searchText"></param>
        /// <returns></returns>
        private async Task<List<ProviderX>> FilterProviderList(string searchText)
        {
            // Whitespace-only text is not caught here and goes on to the substring match below.
            if (searchText.IsNullOrEmpty())
            {
                return ListProviders;
            }
            // Case-insensitive substring match on any of five name fields, run off the UI thread.
            // Every field is lowered, so each one must be non-null. For example, "sm" matches
            // LName "Smith" and Abbreviation "SMI".
            return await Task.Run(() => ListProviders.FindAll(
                         x => x.DisplayName.ToLower().Contains(searchText.ToLower())
                              || x.FName.ToLower().Contains(searchText.ToLower())
                              || x.LName.ToLower().Contains(searchText.ToLower())
                              || x.PreferredName.ToLower().Contains(searchText.ToLower())
                              || x.Abbreviation.ToLower().Contains(searchText.ToLower())));
        }
    }
}
