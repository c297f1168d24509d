/*
 * Runs a paged patient search for staff and keeps its results in ListItems. The search command and
 * text changes start a fresh search that clears the list, while infinite scroll fetches the next
 * page and appends it. Each search gets its own cancellation source, which replaces the shared
 * SearchTaskCancellationCur, and a superseded search discards its results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.eClipboardBase;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	public class PatientSearchVM : ViewModelSearchBase<PatientX> {
		public override async Task SearchCommandTask() {
			await SearchForPatients(true);
		}

		public override async Task SearchTextChangeTask() {
			await SearchForPatients(true);
		}

		public override async Task InfiniScrollTask() {
			await SearchForPatients(false);
		}

		public async Task SearchForPatients(bool doClearPatients) {
			if (doClearPatients) {
				// A non-blank trimmed text equal to the last one means nothing changed, so the
				// search is not restarted.
				if (!string.IsNullOrWhiteSpace(PreviousSearchText) && PreviousSearchText == SearchText.Trim()) {
					return;
				}

				ListItems = new CustomObservableCollection<PatientX>();
				// This cancels the previous search, whose token check after the await then drops
				// its results.
				SearchTaskCancellationCur?.Cancel();
				PreviousSearchText = SearchText.Trim();
				if (string.IsNullOrWhiteSpace(SearchText)) {
					SearchTaskCur = null;
					return;
				}
			}

			var cancellationTokenLocal = new System.Threading.CancellationTokenSource();
			SearchTaskCancellationCur = cancellationTokenLocal;
			List<PatientX> listPatientSearchResults = null;
			try {
				var timeOfStart = DateTime.Now;
				SearchTaskCur = Task.Run(async ()=> {
					// The offset is ListItems.Count, so a scroll page continues after the shown
					// items, and a fresh search passes 0.
					List<PatientX> listResults = await Injection.Resolve<IPatientInfo>()
						.GetPatientsForSearch(SearchText, MaxItemsPerSearch, ListItems.Count);
					//make it so that it takes at least .5 second to finish the request
					//the expectation is that a task with an immediate return looks less fast/expected to the user
					var timeOfEnd = DateTime.Now;
					if (timeOfEnd < timeOfStart.AddSeconds(.5) && doClearPatients) {
						// For example, a request that took 200 ms waits another 300 ms. Scroll
						// pages never wait.
						await Task.Delay((int)(TimeSpan.FromSeconds(.5) - (timeOfEnd - timeOfStart)).TotalMilliseconds);
					}
					return listResults;
				}, cancellationTokenLocal.Token);
				listPatientSearchResults = await SearchTaskCur;
			}
			catch (Exception) {
				// A cancelled search returns quietly, without the failure callback.
				if (cancellationTokenLocal.IsCancellationRequested) {
					return;
				}
				//This is a fix for searching again with the same SearchText.
				// Set previous search text to string.empty.
				PreviousSearchText = string.Empty;
				RaisePropertyChanged(() => SearchTaskCur);
				if (OnSearchFailed != null) {
					OnSearchFailed();
				}

				return;
			}
			if (cancellationTokenLocal.IsCancellationRequested)
				return;

			// Only a full page, where the count equals MaxItemsPerSearch, marks that more entries
			// may exist.
			HasMoreEntries = listPatientSearchResults.Count == MaxItemsPerSearch;
			if (listPatientSearchResults.IsNullOrEmpty()) {
				RaisePropertyChanged(() => SearchTaskCur);
				return;
			}

			var listPrevItems = ListItems.ToList();
			var listPatNumsCur = ListItems.Select(x => x.PatNum).ToList();
			// Results whose PatNum is already listed are dropped, so no patient appears twice.
			listPatientSearchResults = listPatientSearchResults.Where(x=>!listPatNumsCur.Contains(x.PatNum)).ToList();
			listPrevItems.AddRange(listPatientSearchResults);

			ListItems = new CustomObservableCollection<PatientX>(listPrevItems);
			RaisePropertyChanged(() => SearchTaskCur);
		}
	}
}
