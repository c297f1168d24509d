/*
 * Code-behind whose only work is building this view from XAML.
 */
using Xamarin.Forms;
using WeldaNex;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Common
{
	public partial class ReportListView : ContentViewBase
	{
		public ReportListView()
		{
			// Named XAML elements are not usable until this call has run.
			InitializeComponent();
		}
	}
}
