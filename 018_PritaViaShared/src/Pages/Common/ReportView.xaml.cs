/*
 * Code-behind for a compiled XAML view; construction only builds the controls declared in its
 * markup.
 */
using PritaVia.Base;
using PritaVia.Shared.Models;
using PritaVia.Shared.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.DataGrid;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportPage : ContentViewBase
    {
        public ReportPage()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
