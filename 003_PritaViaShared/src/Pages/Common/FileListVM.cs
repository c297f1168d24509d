/*
 * Loads one patient's documents through a wrapped web call and groups them under their visible
 * image categories for a bindable grouped list. OnPagePushed does the first fetch and builds the
 * groups. RefreshModule fetches again and merges the result into ListDocuments by DocNum, rebuilds
 * the groups and reloads any open file viewer. Both fetches read PatNum, so it must be set before
 * the page is pushed. Popping the page empties the temporary clipboard storage directory.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;
using System.Net;

namespace PritaVia.Shared.Pages.Common
{
    [XamPage((int)MADPageX.Files, IsClinical = true)]
    public class FileListVM : ViewModelListBase<DocumentX>
    {
        /// <summary>
        /// Null until the first fetch finishes; OnPagePushed swaps a null result for an empty list
        /// so that FindAll and Exists calls later never hit null.
        /// </summary>
        public List<DocumentX> ListDocuments { get; set; }
		/// <summary>
		/// Copied into a new list from the cache at construction; its order decides the order of
		/// the groups.
		/// </summary>
		public List<DefX> ListCategories { get; set; }

		public ObservableCollection<CatDocGrouping<DefX, DocumentX>> ListCatDocs
		{
			get { return GetBindableProperty(() => ListCatDocs, default(ObservableCollection<CatDocGrouping<DefX, DocumentX>>)); }
			set { SetBindableProperty(() => ListCatDocs, value); }
		}

		public bool IsRefreshing
		{
			get { return GetBindableProperty(() => IsRefreshing, false); }
			set { SetBindableProperty(() => IsRefreshing, value); }
		}

		/// <summary>
		/// Patient key passed to every GetDocumentsForPatient call.
		/// </summary>
		public long PatNum = 0;

		public FileListVM()
		{
            ListCategories = new List<DefX>(Injection.ResolveCache<DefCache>().ListImageCategories);
		}

		#region OPERATION

		public override async Task OnPagePushed()
		{
			// A false result means the fetch failed; the error handlers below record messages,
			// which are shown as one toast joined by newlines.
			if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this,"Loading patient documents...",
				                                                          getDocuments,
                                                                          webErr,
				                                                          xamWebErr,
			                                                              defaultErr, doSubmitBugOnUnhandled: true))
			{
				Injection.Resolve<IToast>().ShowToastError(string.Join("\n", this.Errors), ToastLength.Long);
			}

            // This check runs even after a failed fetch, so both toasts can appear.
            if (ListDocuments.IsNullOrEmpty())
            {
                Injection.Resolve<IToast>().ShowToastMessage("Patient doesn't have any documents or images.", ToastLength.Long);
            }

            if (ListDocuments == null)
            {
                ListDocuments = new List<DocumentX>();
            }

			// A new collection is assigned rather than cleared so the binding receives the
			// instance that FillListCatDoc fills.
			ListCatDocs = new ObservableCollection<CatDocGrouping<DefX, DocumentX>>();
			FillListCatDoc();
            FillEmptyDescriptions();

            async Task getDocuments()
			{
                ListDocuments = await Injection.Resolve<IDocument>().GetDocumentsForPatient(PatNum);
			}

			async Task webErr(WebException webEx)
			{
				SetError("A connection error occurred while getting the patient's documents. Make sure your device is connected to the Internet.");
			}

			async Task xamWebErr(XamException xamEx)
			{
				SetError(xamEx.Message);
			}

			async Task defaultErr(Exception ex)
			{
				SetError("An unknown error occurred while getting the patient's documents. Please try again.");
			}
		}

		public async Task RefreshModule()
		{
			IsRefreshing = true;

			var ListCategories = Injection.ResolveCache<DefCache>().ListImageCategories;
			var listDocsRefreshed = new List<DocumentX>();

			// If the fetch fails, the current lists stay as they were and IsRefreshing is reset
			// before returning so the spinner stops.
			if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Loading patient documents...",
																		  getDocuments,
																		  webErr,
																		  xamWebErr,
																		  defaultErr, doSubmitBugOnUnhandled: true))
            {
                Injection.Resolve<IToast>().ShowToastError(string.Join("\n", this.Errors), ToastLength.Long);
                IsRefreshing = false;
                return;
			}

			if (ListDocuments.IsNullOrEmpty())
			{
				Injection.Resolve<IToast>().ShowToastMessage("Patient doesn't have any documents or images.", ToastLength.Long);
			}


            //Get any new documents
			foreach (var doc in listDocsRefreshed)
			{
				// Matching is by DocNum, so documents already held keep their objects. For
				// example, held {1,2,3} and fetched {2,3,4}: 4 is added here and 1 is removed
				// below, leaving {2,3,4}.
				if(!ListDocuments.Exists(x => x.DocNum == doc.DocNum))
				{
					ListDocuments.Add(doc);
				}
			}

            //Remove any deleted documents
			var listDocsToRemove = new List<DocumentX>();

			foreach (var doc in ListDocuments)
			{
				if (!listDocsRefreshed.Exists(x => x.DocNum == doc.DocNum))
				{
					listDocsToRemove.Add(doc);
				}
			}

            foreach (var docToRemove in listDocsToRemove)
            {
                // Clears the selection so it does not keep pointing at a document that is no
                // longer listed.
                if (SelectedItem == docToRemove)
                {
                    SelectedItem = null;
                }
                
                ListDocuments.Remove(docToRemove);
            }

            ListCatDocs.Clear();
			FillListCatDoc();
            FillEmptyDescriptions();

			//Refresh anything that uses a document that might have been deleted
			var page = NavigationManager.Inst.GetTopPage();
			// The viewer can sit alone inside an EmptyContentPage or as the secondary view of a
			// SplitPage; either one reloads its bitmap.
			if(page is EmptyContentPage emptyPage && emptyPage.ViewPrimary is FileViewerView fileViewerView)
			{
				fileViewerView.LoadBitmap();
			}
			else if (NavigationManager.Inst.GetTopPage() is SplitPage splitPage && splitPage.ViewSecondary is FileViewerView viewer)
			{
				viewer.LoadBitmap();
			}

			IsRefreshing = false;

			async Task getDocuments()
			{
                // A null response becomes an empty list, so the removal loop then drops every held
                // document.
                listDocsRefreshed = await Injection.Resolve<IDocument>().GetDocumentsForPatient(PatNum) ?? new List<DocumentX>();
			}

			async Task webErr(WebException webEx)
			{
				SetError("A connection error occurred while getting the patient's documents. Make sure your device is connected to the Internet.");
			}

			async Task xamWebErr(XamException xamEx)
			{
				SetError(xamEx.Message);
			}

			async Task defaultErr(Exception ex)
			{
				SetError("An unknown error occurred while getting the patient's documents. Please try again.");
			}
		}

		/// <summary>
		/// A document whose category is hidden or absent from ListCategories appears in no group,
		/// and a category without documents gets no group.
		/// </summary>
		private void FillListCatDoc()
		{
			foreach (var cat in ListCategories)
			{
				if (cat.IsHidden) { continue; }

				var filtered = ListDocuments.FindAll(x => x.DocCategory == cat.DefNum);
                if (filtered == null || filtered.Count == 0) { continue; }

				ListCatDocs.Add(new CatDocGrouping<DefX, DocumentX>(cat, filtered));
			}
		}

        /// <summary>
        /// Changes the document objects in place, so the placeholder stays on them across refreshes
        /// that keep the same objects.
        /// </summary>
        private void FillEmptyDescriptions()
        {
            foreach (var doc in this.ListDocuments)
            {
                if (!doc.Description.IsNullOrEmpty()) { continue; }

                doc.Description = "No description";
            }
        }

		/// <summary>
		/// Runs the refresh, then reloads the bitmap of a viewer shown in a split page.
		/// </summary>
		public IAsyncCommand RefreshCommand =>
			SetCommandReentranceBlockAsync(() => RefreshCommand, async () => 
			{
				await this.RefreshModule();
                var page = NavigationManager.Inst.GetTopPage();
			    if (page is SplitPage splitPage && splitPage.ViewSecondary is FileViewerView viewer)
			    {
				    viewer.LoadBitmap();
			    }
            });

		/// <summary>
		/// Empties the temporary eClipboard directory when the page leaves the navigation stack.
		/// </summary>
		public async override Task OnPagePopped()
		{
			await StorageManager.ClearDirectory(DirectoryType.eClipboardTemporary);
        }

		#endregion
	}

	/// <summary>
	/// A grouped-list section that carries its category as Key. Adding items through Items bypasses
	/// Collection&lt;T&gt;.InsertItem, so the constructor raises no change events.
	/// </summary>
	public class CatDocGrouping<K, T> : ObservableCollection<T>
	{ 
		public K Key { private set; get; }      

		public CatDocGrouping(K key, IEnumerable<T> items)
		{
			Key = key;
			foreach (var item in items)
			{
				Items.Add(item);
			}
		}
	}

}
