/*
 * Code-behind for a sheet view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

using WeldaNex;
using ViewModels;
using PritaVia.Shared.ViewModels;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedInputGroupSheet : SheetViewBase
    {
        public MedInputGroupSheet()
        {
            // Builds the controls declared in the XAML; without this call the sheet shows none of
            // them.
            InitializeComponent();
        }
    }
}
