/*
 * Sheet view whose content is defined in XAML, compiled ahead and loaded on construction.
 */
using PritaVia.Base;
using ZenveLinal;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextAreaSheet : SheetViewBase
	{
		public TextAreaSheet()
		{
			// Builds the XAML content; named elements stay null until this call returns.
			InitializeComponent();
		}
	}
}
