/*
 * Shows a local file in a page whose binding context is a view model holding the file path, its
 * storage directory and an optional title. When the page is popped, the view model clears that
 * storage directory.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FileViewerPage : PageBase
    {
        public FileViewerPage(string path, DirectoryType localDirectory, string title = null)
        {
            InitializeComponent();
            BindingContext = new FileViewerVM(path, localDirectory, title);
        }
    }


    [XamPage(10, false)]
    public class FileViewerVM : ViewModelBase
    {
        public DirectoryType LocalFileDirectory { get; set; }

        public string LocalFilePath
        {
            get { return GetBindableProperty<string>(() => LocalFilePath); }
            set { SetBindableProperty(() => LocalFilePath, value); }
        }

        public string Title
        {
            // Reads as "File Viewer" until a title is assigned.
            get { return GetBindableProperty<string>(() => Title, "File Viewer"); }
            set { SetBindableProperty(() => Title, value); }
        }

        public FileViewerVM(string path, DirectoryType localFileDirectory, string title = null)
        {
            LocalFilePath = path;
            LocalFileDirectory = localFileDirectory;

            // A null title leaves the default in place.
            if (title != null) Title = title;
        }


        public async override Task OnPagePopped()
        {
            // Clears the whole directory, not only the file at LocalFilePath, so any other files
            // stored there are removed as well.
            await StorageManager.ClearDirectory(LocalFileDirectory);
        }

    }

}
