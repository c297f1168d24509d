/*
 * Code-behind for a XAML view compiled at build time; its constructor only builds the markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FileListView : ContentViewBase
    {
        public FileListView()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
