/*
 * Code-behind for a view whose XAML is compiled at build time; the constructor only loads that
 * markup through InitializeComponent.
 */
using System.CodeDom.Compiler;
using System.Linq.Expressions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia;
using WeldaNex;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsSecondaryView : ContentViewBase
	{
		public SettingsSecondaryView ()
		{
			InitializeComponent ();
		}
	}
}
