/*
 * Backs a sheet view whose layout is declared in XAML and compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedInputGroupSheet : SheetViewBase
    {
        public MedInputGroupSheet()
        {
			// Builds the XAML-declared controls; named elements stay null until this call.
			InitializeComponent();
        }
    }
}
