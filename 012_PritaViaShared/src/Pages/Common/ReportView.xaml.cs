/*
 * Code-behind for a compiled XAML view deriving from ContentViewBase, building its markup on
 * construction.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ReportPage : ContentViewBase
	{
		public ReportPage()
		{
			// Creates the elements declared in the paired XAML; named controls stay null until
			// this runs.
			InitializeComponent();
		}
	}
}
