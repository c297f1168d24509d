/*
 * Loads a patient's documents through a web call, groups them by visible image category into
 * bindable collections for a list page, and keeps them in step on refresh. OnPagePushed fetches
 * once and builds the groups. RefreshModule fetches again, merges the result into ListDocuments by
 * DocNum, rebuilds the groups and reloads an open file viewer. PatNum must be set before the page
 * is pushed, since both fetches use it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.Pages.Chat;
using RenneRen;
using WeldaNex;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Common
{
	[XamPage(Perm.DocumentView, false, IsClinical = true)]
	public class FileListVM : ViewModelListBase<DocumentX>
	{
		public List<DocumentX> ListDocuments { get; set; }
		public List<DefX> ListCategories { get; set; }

		public ObservableCollection<CatDocGrouping<DefX, DocumentX>> ListCatDocs
		{
			get => GetBindableProperty(() => ListCatDocs, null as ObservableCollection<CatDocGrouping<DefX, DocumentX>>);
			set => SetBindableProperty(() => ListCatDocs, value);
		}

		public bool IsRefreshing
		{
			get => GetBindableProperty(() => IsRefreshing, false);
			set => SetBindableProperty(() => IsRefreshing, value);
		}

		/// <summary>
		/// Patient whose documents both fetches request.
		/// </summary>
		public long PatNum;

		public FileListVM()
		{
			// Both grouping passes use this copy of the categories, taken when the view model is
			// created.
			ListCategories = new List<DefX>(Injection.ResolveCache<DefCache>().ListImageCategories);
		}

		public override async Task OnPagePushed()
		{
			bool isSuccess = await ConnectionManager.Inst.RunWebMethodShowLoading(this,
				"Getting patient documents.",
				async () => ListDocuments = await Injection.Resolve<IDocument>().GetDocumentsForPatient(PatNum),
				async webEx =>
				{
					SetError("A connection error occurred while getting the patient's documents. Make sure your device is connected to the Internet.");
				},
				async xamEx =>
				{
					SetError(xamEx.Message);
				},
				async ex =>
				{
					SetError("An unknown error occurred while getting the patient's documents. Please try again.");
				});

			// A failed fetch only shows the errors here and does not return, so ListDocuments may
			// still be null below.
			if (!isSuccess)
			{
				Injection.Resolve<IToast>().ShowToastError(string.Join("\n", Errors));
			}

			if (ListDocuments.IsNullOrEmpty())
			{
				Injection.Resolve<IToast>().ShowToastMessage("Patient doesn't have any documents or images.");
				// Replaces a null result with an empty list so FillListCatDoc and
				// FillEmptyDescriptions can iterate it.
				ListDocuments = ListDocuments ?? new List<DocumentX>();
			}

			ListCatDocs = new ObservableCollection<CatDocGrouping<DefX, DocumentX>>();
			FillListCatDoc();
			FillEmptyDescriptions();
		}

		public IAsyncCommand RefreshCommand
		{
			get
			{
				return SetCommandReentranceBlockAsync(() => RefreshCommand, async () =>
				{
					await RefreshModule();
					
					if (NavigationManager.Inst.GetTopPage(null) is SplitPage sp
					    && sp.ViewSecondary is FileViewerView fvv)
					{
						fvv.LoadBitmap();
					}

					return;
				});
			}
		}

		public async Task RefreshModule()
		{
			IsRefreshing = true;
			var defCache = Injection.ResolveCache<DefCache>();
			var listCats = defCache.ListImageCategories;
			List<DocumentX> listDocsRefreshed = new List<DocumentX>();
			bool isSuccess = await ConnectionManager.Inst.RunWebMethodShowLoading(this,
				"Getting patient documents.",
				async () => listDocsRefreshed = await Injection.Resolve<IDocument>().GetDocumentsForPatient(PatNum),
				async webEx =>
				{
					SetError("A connection error occurred while getting the patient's documents. Make sure your device is connected to the Internet.");
				},
				async xamEx =>
				{
					SetError(xamEx.Message);
				},
				async ex =>
				{
					SetError("An unknown error occurred while getting the patient's documents. Please try again.");
				});

			if (!isSuccess)
			{
				Injection.Resolve<IToast>().ShowToastError(string.Join("\n", Errors));
				IsRefreshing = false;
				return;
			}

			// Guards the merge loops below against a null result from a successful call.
			listDocsRefreshed = listDocsRefreshed ?? new List<DocumentX>();

			if (ListDocuments.IsNullOrEmpty())
			{
				Injection.Resolve<IToast>().ShowToastMessage("Patient doesn't have any documents or images.");
			}

			// Merges by DocNum while keeping existing objects: with old DocNums 1,2,3 and
			// refreshed 2,3,4, document 4 is appended here and 1 is removed below, leaving 2,3,4.
			foreach (var doc in listDocsRefreshed)
			{
				if (ListDocuments.Exists(x =>
					    x.DocNum == doc.DocNum)) continue; //if document exist, skip
				ListDocuments.Add(doc);
			}

			// Removals are gathered first because removing from ListDocuments while enumerating it
			// would throw.
			List<DocumentX> listDocumentsToRemove = new List<DocumentX>();
			foreach (var doc in ListDocuments)
			{
				if (!listDocsRefreshed.Exists(x =>
					    x.DocNum == doc.DocNum))
				{
					listDocumentsToRemove.Add(doc);
				}
			}

			foreach (var doc in listDocumentsToRemove)
			{
				// Compares by reference, which works because matched documents were kept as the
				// same objects rather than replaced.
				if (SelectedItem == doc)
				{
					SelectedItem = null; //removing the focus of document, if the document no longer exist
				}

				ListDocuments.Remove(doc);
			}

			// Clears and refills the same collection instance rather than assigning a new one.
			ListCatDocs.Clear();
			FillListCatDoc();
			FillEmptyDescriptions();

			// The file viewer can sit either as the primary view of an empty-content page or as
			// the secondary view of a split page; either way its bitmap is reloaded.
			if (NavigationManager.Inst.GetTopPage(null)
				    is EmptyContentPage empc) //check for empty page
			{
				if (empc.ViewPrimary is FileViewerView fvvep)
				{
					fvvep.LoadBitmap();
				}
			}
			else if (NavigationManager.Inst.GetTopPage(null)
				         is SplitPage splitp //check for split page
			         && splitp.ViewSecondary is FileViewerView fvvsp)
			{
				fvvsp.LoadBitmap();
			}

			IsRefreshing = false;
		}

		public override async Task OnPagePopped()
		{
			await StorageManager.ClearDirectory(DirectoryType.Image);
		}

		/// <summary>
		/// Groups follow the order of ListCategories. Hidden categories and categories with no
		/// documents get no group, so documents in them are not listed.
		/// </summary>
		void FillListCatDoc()
		{
			foreach (var cat in ListCategories)
			{
				if (cat.IsHidden == true) continue;

				var listDocs = ListDocuments.FindAll(x => x.DocCategory == cat.DefNum);
				if (listDocs == null || listDocs.Count < 1) continue;

				ListCatDocs.Add(new CatDocGrouping<DefX, DocumentX>(cat, listDocs));
			}
		}

		/// <summary>
		/// Writes the placeholder into the document objects themselves, so it stays after later
		/// refreshes.
		/// </summary>
		private void FillEmptyDescriptions()
		{
			foreach (var doc in ListDocuments)
			{
				if (doc.Description.IsNullOrEmpty())
				{
					doc.Description = "No description";
				}
			}
		}
	}

	/// <summary>
	/// One category key with its documents, for a grouped list. The constructor fills Items
	/// directly, so no change notification is raised for each item added.
	/// </summary>
	public class CatDocGrouping<K, T> : ObservableCollection<T>
	{
		public K Key { get; private set; }

		public CatDocGrouping(K key, IEnumerable<T> items)
		{
			Key = key;
			foreach (var item in items)
				this.Items.Add(item);
		}
	}
}
