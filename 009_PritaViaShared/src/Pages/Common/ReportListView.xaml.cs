/*
 * Code-behind for a XAML view that only loads its compiled markup on top of ContentViewBase.
 */
using PritaVia.Base;
using PritaVia.Shared.ViewModel.Staff;
using PritaVia.Shared.ViewModel.Staff.ReportsList;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReportListView : ContentViewBase 
	{
		public ReportListView() 
		{
			// Builds the elements declared in the XAML; named elements stay unset until this runs.
			InitializeComponent();
		}
	}
}
