/*
 * Code-behind whose constructor only builds this compiled XAML view from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared.Pages.Staff
{
	[XamlCompilation( XamlCompilationOptions.Compile )]
	public partial class AppointmentsPageMobileOpView : ContentViewBase
	{
		public AppointmentsPageMobileOpView( )
		{
			// Named elements from the markup stay null until this runs.
			InitializeComponent( );
		}
	}
}
