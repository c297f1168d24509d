/*
 * Code-behind for a XAML-defined view based on ContentViewBase; its constructor only loads the
 * compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using WeldaNex;
using WeldaNex.Enums.Mobile;

namespace PritaVia.Shared.MobileWeb
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SecuritySettings : ContentViewBase
	{
		public SecuritySettings()
		{
			// Builds the paired XAML; named elements stay unset until this runs.
			InitializeComponent ();
		}
	}
}
