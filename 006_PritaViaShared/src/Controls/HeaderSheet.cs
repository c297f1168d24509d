/*
 * Sheet view whose XAML-declared content is compiled at build time and built when the constructor
 * runs.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PritaVia.Shared.Controls {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HeaderSheet: SheetViewBase {
		public HeaderSheet() {
			InitializeComponent();
		}
	}
}
