/*
 * Backs a viewer page that shows one selected document, either as a PDF or as an image. Setting
 * SelectedItem picks a local file path, taken from the item's own app path or from an image cache
 * keyed by DocNum. Storing that path also sets IsFormLoading. When the page is pushed, the file
 * extension sets IsDocument, and image views are then told to reload their bitmap. When the page
 * is popped, the local directory is cleared unless the file viewer is still reported open.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using RenneRen;
using PritaVia.Base;
using System.Runtime.CompilerServices;
using PritaVia.Shared.Pages.Common;
using Xamarin.Forms.Xaml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Schema;
using Xamarin.Forms;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Common
{
	[XamPage(XamPageGroup.Common, false, IsClinical = true)]
	[SplitPage(CanFullScreen = true, FullScreenButtonLocation = ButtonLocation.Footer)]
	public class FileViewerVM : ViewModelBase, ISingleSelectionView<DocumentX>
	{
		#region Properties
		public DirectoryType LocalFileDirectory { get; set; }

        public bool IsDocument
        {
            // Defaults to true until OnPagePushed checks the file extension.
            get => GetBindableProperty<bool>(() => IsDocument, true);
            set => SetBindableProperty<bool>(() => IsDocument, value);
        }
        public bool IsFormLoading
        {
            get => GetBindableProperty<bool>(() => IsFormLoading, true);
            set => SetBindableProperty<bool>(() => IsFormLoading, value);
        }

        public string LocalFilePath
        {
            get => GetBindableProperty<string>(() => LocalFilePath);
            set
            {
                // A null or empty path keeps the loading state on; any non-empty path turns it off
                // before the value is stored.
                if (string.IsNullOrEmpty(value))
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
            get => GetBindableProperty<DocumentX>(() => SelectedItem);
            set
            {
                if (value != null)
                {
                    // The item's own app path takes priority over the cache lookup.
                    if (!string.IsNullOrEmpty(value.AppFilePath))
                    {
                        LocalFilePath = value.AppFilePath;
                    }
                    else
                    {
                        // Otherwise the path comes from the image cache, looked up by the
                        // document's DocNum.
                        LocalFilePath = Injection.ResolveCache<ImageCache<long, string>>().GetInformation(value.DocNum);
                    }
                }
                else
                {
                    // Clearing the selection empties the path, which sets IsFormLoading to true,
                    // and then refreshes the displayed view.
                    LocalFilePath = "";
                    RefreshSKBitmap();
                }
                SetBindableProperty<DocumentX>(() => SelectedItem, value);
            }
        }
        #endregion Properties


        #region Constructor
        public FileViewerVM()
		{
		}
		#endregion Constructor


		#region Methods

		private bool IsLocalFilePathDocument()
		{
			// Lowercasing makes the check case-insensitive, so "scan.PDF" yields ".pdf" and
			// returns true, while "photo.jpg" returns false.
			if (System.IO.Path.GetExtension(LocalFilePath).ToLower() != ".pdf")
			{
				return false;
			}
			return true;
		}


        private void RefreshSKBitmap()
        {
            if (IsDocument)//if it is a pdf handle it in xf control
            {

            }
            else//if it is an image, refresh its source so it loads
            {
                // In full-screen mode the viewer is the primary view of an EmptyContentPage, and
                // in split mode it is the secondary view. If neither matches the top page, no
                // bitmap is reloaded.
                if (NavigationManager.Inst.GetTopPage() is EmptyContentPage fullScreenPage)
                {
                    if (fullScreenPage.ViewPrimary is FileViewerView fullScreen)
                    {
                        fullScreen.LoadBitmap();
                    }
                }
                else if (NavigationManager.Inst.GetTopPage() is SplitPage splitPage && splitPage.ViewSecondary is FileViewerView splitView)
                {
                    splitView.LoadBitmap();
                }
            }
        }
        #endregion Methods


        #region Tasks
        public async override Task OnPagePushed()
		{
			if (!string.IsNullOrEmpty(LocalFilePath))
			{
				// Classification must come before the refresh, because RefreshSKBitmap branches on
				// IsDocument.
				IsDocument = IsLocalFilePathDocument();
                RefreshSKBitmap();
				
			}
            else
            {
                IsFormLoading = true;
            }
		}
        public async override Task OnPagePopped()
        {
            Page page = null;
            FileListVM fileListVM = null;
            // Files in LocalFileDirectory are deleted only when IsOpen returns false.
            if (!ViewManager.FileViewerVC.IsOpen(ref page, ref fileListVM))
            {
                await StorageManager.ClearDirectory(LocalFileDirectory);
            }
        }


        #endregion Tasks
    }
}
