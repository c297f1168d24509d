/*
 * Runs a paged patient search for a view model. A new search or a text change clears the list and
 * starts over, while infinite scroll adds the next page. Each run gets its own cancellation
 * source, so an older run that finishes late is dropped. Results are merged into a rebuilt
 * observable collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Essentials;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class PatientSearchVM:ViewModelSearchBase<PatientX>
	{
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
			if(doClearPatients) {
				// Skips a reset search when the trimmed text equals the last searched text, e.g.
				// "Smith " after "Smith".
				if(!string.IsNullOrWhiteSpace(PreviousSearchText) && PreviousSearchText==SearchText.Trim()) {
					return;
				}
				ListItems=new CustomObservableCollection<PatientX>();
				// Cancels the previous run's token, and that run then returns at its
				// IsCancellationRequested checks without touching ListItems.
				SearchTaskCancellationCur?.Cancel();
				PreviousSearchText=SearchText.Trim();
				if(string.IsNullOrWhiteSpace(SearchText)) {
					SearchTaskCur=null;
					return;
				}
			}
			CancellationTokenSource cancellationTokenLocal=new CancellationTokenSource();
			SearchTaskCancellationCur=cancellationTokenLocal;
			List<PatientX> listPatientsFromSearch;
			try {
				//Mimic wait time and get search results
				DateTime dateTimeStart=DateTime.Now;
				Task<List<PatientX>> taskLocal=Task.Run(async () => {
					// The offset is ListItems.Count, so a fresh search starts at 0 and a scroll
					// asks for the rows after those already shown.
					List<PatientX> listResults=await Injection.Resolve<IPatientInfo>().GetPatientsForSearch(SearchText,MaxItemsPerSearch,ListItems.Count);
					DateTime dateTimeEnd=DateTime.Now;
					// A new search takes at least half a second, so a 200 ms fetch waits 300 ms
					// more.
					if(dateTimeEnd<dateTimeStart.AddSeconds(.5) && doClearPatients) {
						await Task.Delay((int)(TimeSpan.FromSeconds(.5)-(dateTimeEnd-dateTimeStart)).TotalMilliseconds);
					}
					return listResults;
				},cancellationTokenLocal.Token);
				SearchTaskCur=taskLocal;
				listPatientsFromSearch=await taskLocal;
			}
			catch(Exception) {
				if(cancellationTokenLocal.IsCancellationRequested) {
					return;
				}
				// Clearing PreviousSearchText lets the same text be searched again after a
				// failure.
				PreviousSearchText="";
				RaisePropertyChanged(() => SearchTaskCur);
				if(OnSearchFailed!=null) {
					OnSearchFailed();
				}
				return;
			}
			if(cancellationTokenLocal.IsCancellationRequested) {
				return;
			}
			// A full page, with a count equal to MaxItemsPerSearch, means more rows may remain.
			HasMoreEntries=(listPatientsFromSearch.Count==MaxItemsPerSearch);
			if(listPatientsFromSearch.IsNullOrEmpty()) {
				RaisePropertyChanged(() => SearchTaskCur);
				return;
			}
			List<PatientX> listPatientsCur=ListItems.ToList();
			List<long> listPatNumsCur=ListItems.Select(x => x.PatNum).ToList();
			//Filter any patients in the list currently, regardless of the Search Text.
			//Example, some patients have the same last name, but we an infinite scroll and are searching for LastName+" "+FirstName.
			listPatientsFromSearch=listPatientsFromSearch.Where(x => !listPatNumsCur.Contains(x.PatNum)).ToList();
			listPatientsCur.AddRange(listPatientsFromSearch);
			// The collection is replaced by the combined list, not added to item by item.
			ListItems=new CustomObservableCollection<PatientX>(listPatientsCur);
			RaisePropertyChanged(() => SearchTaskCur);
		}
	}
}
