using System;
using System.IO;
using System.Threading.Tasks;

using Xamarin.Forms;

using PritaVia.Base;
using RenneRen;
using SkiaSharp;
using System.Linq.Expressions;
using PritaVia.Shared.Pages.Common;

namespace PritaVia.Shared.eClipboard.Common
{
	[SplitPage(CanFullScreen = true,
		PrimaryGridWidthOverride = 1.0,
		FullScreenButtonLocation = ButtonLocation.BottomLeft)]
	[XamPage(XamPageAttribute.PageTypeEnum.X_FileViewer, IsClinical = true)]
	public class FileViewerVM : ViewModelBase, ISingleSelectionView<DocumentX>
	{
		/// <summary>
		/// the directory the local files are stored in, cleared when the page is popped
		/// </summary>
		public DirectoryType LocalFileDirectory
		{
			get;
			set;
		}

		/// <summary>
		/// True when the loaded file is a pdf document instead of an image.
		/// </summary>
		public bool IsDocument
		{
			get
			{
				// The default is true, so a view with no path set shows the web view and not the
				// canvas.
				return GetBindableProperty<bool>(() => IsDocument, true);
			}
			set
			{
				SetBindableProperty<bool>(() => IsDocument, value);
			}
		}

		public bool IsFormLoading
		{
			get
			{
				return GetBindableProperty<bool>(() => IsFormLoading, true);
			}
			set
			{
				SetBindableProperty<bool>(() => IsFormLoading, value);
			}
		}

		public string LocalFilePath
		{
			get
			{
				return GetBindableProperty<string>(() => LocalFilePath, null);
			}
			set
			{
				// An empty or null path counts as still loading, which hides the whole viewer
				// until a real path arrives.
				if(value.IsNullOrEmpty())
				{
					IsFormLoading = true;
				}
				else
				{
					IsFormLoading = false;
				}
				SetBindableProperty<string>(() => LocalFilePath, value);
			}
		}

		public DocumentX SelectedItem
		{
			get
			{
				return GetBindableProperty<DocumentX>(() => SelectedItem, null);
			}
			set
			{
				if(value != null)
				{
					if(!value.AppFilePath.IsNullOrEmpty())
					{
						// A path stored on the item takes priority. Otherwise the path comes from
						// the image cache, keyed by DocNum.
						LocalFilePath = value.AppFilePath;
					}
					else
					{
						LocalFilePath = Injection.ResolveCache<ImageCache<long, string>>().
							GetInformation(value.DocNum);
					}
					if(!LocalFilePath.IsNullOrEmpty())
					{
						IsDocument = IsLocalFilePathDocument();
						RefreshSKBitmap();
					}
				}
				else
				{
					LocalFilePath = "";
					// Here the selection is cleared, and LoadBitmap returns
					// early on an empty path, so the last bitmap stays in memory.
					RefreshSKBitmap();
				}
				SetBindableProperty<DocumentX>(() => SelectedItem, value);
			}
		}

		public FileViewerVM()
		{
		}

		/// <summary>
		/// Checks if the syncing path is a pdf.
		/// </summary>
		private bool IsLocalFilePathDocument()
		{
			//Only a pdf is treated as a document
			bool isPdf = Path.GetExtension(LocalFilePath).ToLower() == ".pdf";

			//is not pdf
			return isPdf == false ? false : true;
		}

		//Refreshes the SkBitmap and allows us to do our multi-touch and rendering functionality
		private void RefreshSKBitmap()
		{
			//if the loaded path is a document don't attempt to load the bitmap
			if(IsDocument)
			{
				return;
			}
			// In portrait the viewer is the primary view of an EmptyContentPage; in landscape it
			// is the secondary view of a SplitPage. Any other top page, such as a popup, skips the
			// reload.
			EmptyContentPage emptyContentPage = NavigationManager.Inst.GetTopPage() as EmptyContentPage;
			//We are a portrait screen
			if(emptyContentPage != null)
			{
				FileViewerView fileViewerView = emptyContentPage.ViewPrimary as FileViewerView;
				if(fileViewerView != null)
				{
					fileViewerView.LoadBitmap();
				}
			}
			//We are on a landscape screen
			else
			{
				SplitPage splitPage = NavigationManager.Inst.GetTopPage() as SplitPage;
				//null check if pop up model other reasons
				if(splitPage != null)
				{
					FileViewerView secondaryView = splitPage.ViewSecondary as FileViewerView;
					if(secondaryView != null)
					{
						secondaryView.LoadBitmap();
					}
				}
			}
		}

		//When page is pushed
		public override async Task OnPagePushed()
		{
			//If the item is empty, show form busy view
			if(LocalFilePath.IsNullOrEmpty())
			{
				// IsDocument keeps its previous value here, so the type is only worked out once a
				// path is bound at push time.
				IsFormLoading = true; 
				return;
			}
			//if we're pushed with a bound path, check its type immediately
			IsDocument = IsLocalFilePathDocument();

			//refresh the bitmap
			RefreshSKBitmap();
		}

		public override async Task OnPagePopped()
		{
			// Downloaded files are kept while the file list is still open, because it may show
			// them again.
			if(ViewManager.FileViewerVC.IsOpen(out Page page,out FileListVM fileListVM) == false)
			{
				await StorageManager.ClearDirectory(LocalFileDirectory);
			}
		}
	}
}
