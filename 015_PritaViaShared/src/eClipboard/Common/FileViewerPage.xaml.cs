/*
 * Builds the file viewer page and binds it to a new FileViewerVM carrying the file path, its
 * directory and an optional title.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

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
}
