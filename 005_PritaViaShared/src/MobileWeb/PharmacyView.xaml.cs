/*
 * Code-behind for a content view whose XAML is compiled at build time and loaded on construction.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.MobileWeb;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class PharmacyView : ContentViewBase
{
	public PharmacyView()
	{
		InitializeComponent();
	}
}
