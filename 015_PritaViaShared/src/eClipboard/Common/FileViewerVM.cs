/*
 * Holds the path, directory and title for the file viewer, and empties the given directory once
 * the page is popped.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamPage(10, false)]
    public class FileViewerVM : ViewModelBase
    {
        public DirectoryType LocalFileDirectory { get; set; }
        public string LocalFilePath
        {
            get => GetBindableProperty(() => LocalFilePath);
            set => SetBindableProperty(() => LocalFilePath, value);
        }

        public string Title
        {
            // Reads back "File Viewer" until a title is set.
            get => GetBindableProperty(() => Title, "File Viewer");
            set => SetBindableProperty(() => Title, value);
        }

        public FileViewerVM(string path, DirectoryType localFileDirectory, string title = null)
        {
            LocalFilePath = path;
            LocalFileDirectory = localFileDirectory;
            // A null title skips the setter, so the default stays.
            if (title != null) { Title = title; }
        }

        public override async Task OnPagePopped()
        {
            // The directory is passed rather than the file path, so the clearing covers the
            // directory the page was given.
            await StorageManager.ClearDirectory(LocalFileDirectory);
        }

    }
}
