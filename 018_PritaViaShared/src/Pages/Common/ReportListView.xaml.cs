/*
 * Code-behind for a XAML-defined view whose constructor only loads its compiled markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReportListView : ContentViewBase
	{
		public ReportListView ()
		{
			// Named XAML elements stay null until this call runs.
			InitializeComponent ();
		}
	}
}
