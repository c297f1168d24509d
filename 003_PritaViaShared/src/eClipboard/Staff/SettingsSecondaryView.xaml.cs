/*
 * Code-behind for a XAML-compiled settings view whose constructor only builds the markup-defined
 * UI through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsSecondaryView : ContentViewBase
	{
		#region Constructors
		public SettingsSecondaryView ()
		{
			InitializeComponent ();
		}
		#endregion
	}
}
