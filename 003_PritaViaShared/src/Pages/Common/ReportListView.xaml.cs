using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using WeldaNex.PritaVia.ViewModels.Staff.Reports;
using WeldaNex.PritaVia.ViewModels;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportListView : ContentViewBase
    {
        /// <summary>
        /// All five lists bind two-way to the same view model SelectedItem.
        /// </summary>
        public ReportListView()
        {
            // Named elements such as _listView stay null until this runs.
            InitializeComponent();
        }
    }
}
