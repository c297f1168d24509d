using PritaVia.Base;
using WeldaNex;
using WeldaNex.LocalStorage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PritaVia.Shared.eClipboard.Staff
{
	/// <summary>
	/// Interaction logic for SecuritySettings.xaml
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SecuritySettings : ContentViewBase
	{
		/// <summary>
		/// View has no logic of its own; the bio/PIN exclusivity and lock frequency list come from
		/// bound properties in XAML.
		/// </summary>
		public SecuritySettings()
		{
			// Must run first so XAML bindings and named elements exist before the view is used.
			InitializeComponent();
		}
	}
}
