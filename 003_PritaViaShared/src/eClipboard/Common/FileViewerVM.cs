/*
 * Backs a page that shows one local file, either a PDF or an image, and can go full screen. The
 * path comes from the constructor or from a selected DocumentX; its own AppFilePath is used when
 * set, otherwise a cache lookup by DocNum. Setting the path switches the loading flag. When the
 * page is pushed, the file extension sets IsDocument, and for non-PDF files the view on top of the
 * navigation stack reloads its bitmap. When the page is popped, LocalFileDirectory is cleared
 * unless ViewManager.FileViewerVC reports open.
 */
using PritaVia.Base;
using PritaVia.Shared.Pages.Common;
using RenneRen;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamPage(10, false, IsClinical = true)]
    [SplitPage(CanFullScreen = true, FullScreenButtonLocation = ButtonLocation.BottomLeft)]
    public class FileViewerVM : ViewModelBase, ISingleSelectionView<DocumentX>
    {
        public DirectoryType LocalFileDirectory { get; set; }

        /// <summary>
        /// Defaults to true until OnPagePushed checks the extension, so RefreshSKBitmap does
        /// nothing before the first push.
        /// </summary>
        public bool IsDocument
        {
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
                // A null or empty path keeps the loading state on, and any other path turns it
                // off, before the new value is stored.
                if (value.IsNullOrEmpty())
                    IsFormLoading = true;
                else
                    IsFormLoading = false;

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
                    // When AppFilePath is empty, the path comes from the ImageCache entry for
                    // DocNum; an empty result leaves IsFormLoading true.
                    if (!value.AppFilePath.IsNullOrEmpty())
                        LocalFilePath = value.AppFilePath;
                    else
                        LocalFilePath = Injection.ResolveCache<ImageCache<long, string>>().GetInformation(value.DocNum);
                }
                else
                {
                    // Clearing the selection empties the path and reloads the bitmap view while
                    // SelectedItem still holds the old value.
                    LocalFilePath = "";
                    RefreshSKBitmap();
                }

                SetBindableProperty<DocumentX>(() => SelectedItem, value);
            }
        }

        public string Title
        {
            get { return GetBindableProperty<string>(() => Title, "File Viewer"); }
            set { SetBindableProperty(() => Title, value); }
        }

        public FileViewerVM()
        {
        }

        public FileViewerVM(string path, DirectoryType localFileDirectory, string title = null)
        {
            LocalFilePath = path;
            // This directory is the one OnPagePopped clears.
            LocalFileDirectory = localFileDirectory;

            if (title != null) Title = title;
        }

        private bool IsLocalFilePathDocument()
        {
            // Only the lowercased extension is compared, so "Scan.PDF" counts as a document but
            // "scan.jpg" does not.
            var extension = Path.GetExtension(LocalFilePath).ToLower();

            if (extension != ".pdf")
                return false;

            return true;
        }

        private void RefreshSKBitmap()
        {
            if (IsDocument)
            {

            }
            else
            {
                // The bitmap view is looked for as the primary view of an EmptyContentPage or the
                // secondary view of a SplitPage; other top pages get no reload.
                if (NavigationManager.Inst.GetTopPage() is EmptyContentPage emptyPage)
                {
                    if (emptyPage.ViewPrimary is FileViewerView view)
                        view.LoadBitmap();
                }
                else if (NavigationManager.Inst.GetTopPage() is SplitPage splitPage)
                {
                    if (splitPage.ViewSecondary is FileViewerView view)
                        view.LoadBitmap();
                }
            }
        }

        public override async Task OnPagePushed()
        {
            // Without a path, the page stays in the loading state and skips the type check.
            if (LocalFilePath.IsNullOrEmpty())
            {
                IsFormLoading = true;
                return;
            }

            IsDocument = IsLocalFilePathDocument();
            RefreshSKBitmap();
        }

        public override async Task OnPagePopped()
        {
            // While this reports open, the directory is kept.
            if (ViewManager.FileViewerVC.IsOpen(out Page page, out FileListVM fileListVM))
                return;

            await StorageManager.ClearDirectory(LocalFileDirectory);
        }
    }
}
