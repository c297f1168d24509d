/*
 * Builds a view derived from ContentViewBase whose XAML markup, compiled at build time, is loaded
 * by InitializeComponent.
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
            InitializeComponent();
        }
    }
}
