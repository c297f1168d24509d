/*
 * Searches one of three medical code sets, chosen by CodeSearchType, and collects the matches in
 * ListItems. A search command or a text change starts a fresh search that empties the list first,
 * while infinite scroll fetches the next page and appends it. Every run stores its own
 * cancellation source in SearchTaskCancellationCur. A fresh search cancels the run stored before
 * it, and a cancelled run drops its results. New results are filtered by code number against the
 * items already listed, then merged into a new collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;
using RenneRen.Extensions;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class MedicalCodeSearchVM : ViewModelSearchBase<object>
    {
        public static readonly Xamarin.Forms.BindableProperty PageTitleProperty = Xamarin.Forms.BindableProperty.Create( propertyName: nameof(PageTitle), returnType: typeof(string), declaringType: typeof(MedicalCodeSearchVM), defaultValue: "Search", defaultBindingMode: Xamarin.Forms.BindingMode.OneWay);

        /// <summary>
        /// This value selects both the service method that is called and the type items are cast to
        /// when filtering duplicates, so it must match the items already in ListItems or those
        /// casts throw.
        /// </summary>
        public MedicalCodeType CodeSearchType;

        public string PageTitle
        {
            get => CodeSearchType.GetDescription();
        }

        public override async Task SearchCommandTask()
        {
            await SearchForCodes(true);
        }

        public override async Task SearchTextChangeTask()
        {
            await SearchForCodes(true);
        }

        public override async Task InfiniScrollTask()
        {
            await SearchForCodes(false);
        }

        public async Task SearchForCodes(bool doClearCodes)
        {
            if (doClearCodes)
            {
                // Trimmed text equal to the last non-blank search returns early and keeps the
                // current list, so typing "abc " after "abc" sends no new query.
                if (!string.IsNullOrWhiteSpace(PreviousSearchText) && PreviousSearchText == SearchText.Trim())
                {
                    return;
                }

                // Emptying the list first makes ListItems.Count zero, so a fresh search passes 0
                // as the offset.
                ListItems = new CustomObservableCollection<object>();
                SearchTaskCancellationCur?.Cancel();
                PreviousSearchText = SearchText.Trim();

                // Blank text leaves an empty list with no running task.
                if (string.IsNullOrWhiteSpace(SearchText))
                {
                    SearchTaskCur = null;

                    return;
                }
            }

            //Create local cancellation token to compare to closure in case it is nulled out after capture
            var cancellationTokenLocal = new CancellationTokenSource();
            // Storing the source lets the next fresh search cancel this run.
            SearchTaskCancellationCur = cancellationTokenLocal;

            List<object> listCodesFromSearch;

            try
            {
                var dateTimeStart = DateTime.Now;
                // The token only affects whether Task.Run starts the work; the search calls never
                // receive it, so cancellation is detected by the checks after the await.
                var taskLocal = Task.Run(
                    async () =>
                    {
                        var listResults = new List<object>();

                        switch (CodeSearchType)
                        {
                            case MedicalCodeType.Icd10X:
                                // The current item count is passed as the offset, so a scroll
                                // after 50 loaded items passes 50.
                                var listIcd10X = await Injection.Resolve<IMedicalCodes>().SearchIcd10( SearchText, MaxItemsPerSearch, ListItems.Count);
                                listResults = listIcd10X.Cast<object>().ToList();

                                break;

                            case MedicalCodeType.SnomedX:
                                var listSnomedX = await Injection.Resolve<IMedicalCodes>().SearchSnomed( SearchText, MaxItemsPerSearch, ListItems.Count);
                                listResults = listSnomedX.Cast<object>().ToList();

                                break;

                            case MedicalCodeType.RxNormX:
                                var listRxNormX = await Injection.Resolve<IMedicalCodes>().SearchRxNorm( SearchText, MaxItemsPerSearch, ListItems.Count);
                                listResults = listRxNormX.Cast<object>().ToList();

                                break;
                        }

                        var dateTimeEnd = DateTime.Now;

                        // Fresh searches are padded to at least half a second: a query that
                        // returns in 0.2 s then waits 300 ms. Scroll pages are not padded.
                        if (dateTimeEnd < dateTimeStart.AddSeconds(0.5) && doClearCodes)
                        {
                            await Task.Delay((int) (TimeSpan.FromSeconds(0.5) - (dateTimeEnd - dateTimeStart)).TotalMilliseconds);
                        }

                        return listResults;
                    }, cancellationTokenLocal.Token);

                SearchTaskCur = taskLocal;

                listCodesFromSearch = await taskLocal;
            }
            catch (Exception) //Search call failed check for cancellation
            {
                // A cancelled run that throws is dropped silently.
                if (cancellationTokenLocal.IsCancellationRequested)
                {
                    return;
                }

                //Not cancelled call search failed event
                PreviousSearchText = "";
                RaisePropertyChanged(() => SearchTaskCur);
                OnSearchFailed?.Invoke();

                return;
            }

            //Check for cancellation before continuing
            if (cancellationTokenLocal.IsCancellationRequested)
            {
                return;
            }

            // Measured before duplicates are removed: 50 results with a page size of 50 gives
            // true, and 37 results gives false.
            HasMoreEntries = listCodesFromSearch.Count == MaxItemsPerSearch;

            // An empty page leaves the list unchanged but still raises the task change.
            if (listCodesFromSearch.IsNullOrEmpty())
            {   
                RaisePropertyChanged(() => SearchTaskCur);  
                
                return;
            }

            //Work to make sure we are not adding duplicate codes
            var listCodesCur = ListItems.ToList();
            var listCodeNumsCur = new List<long>();

            switch (CodeSearchType)
            {
                case MedicalCodeType.Icd10X:
                    listCodeNumsCur = ListItems.Select(x => ((Icd10X) x).Icd10Num).ToList();
                    listCodesFromSearch = listCodesFromSearch.Where(x => !listCodeNumsCur.Contains(((Icd10X) x).Icd10Num)).ToList();

                    break;

                case MedicalCodeType.SnomedX:
                    listCodeNumsCur = ListItems.Select(x => ((SnomedX) x).SnomedNum).ToList();
                    listCodesFromSearch = listCodesFromSearch.Where(x => !listCodeNumsCur.Contains(((SnomedX) x).SnomedNum)).ToList();

                    break;

                case MedicalCodeType.RxNormX:
                    listCodeNumsCur = ListItems.Select(x => ((RxNormX) x).RxNormNum).ToList();
                    listCodesFromSearch = listCodesFromSearch.Where(x => !listCodeNumsCur.Contains(((RxNormX) x).RxNormNum)).ToList();

                    break;
            }

            listCodesCur.AddRange(listCodesFromSearch);

            // The merged list goes into a new collection that replaces ListItems, and the old one
            // is left as it was.
            ListItems = new CustomObservableCollection<object>(listCodesCur);

            RaisePropertyChanged(() => SearchTaskCur);
        }
    }
}
