/*
 * Code-behind for a XAML content view whose layout comes entirely from its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CheckBoxReports : ContentView
	{
		public CheckBoxReports()
		{
			InitializeComponent();
		}
	}
}
