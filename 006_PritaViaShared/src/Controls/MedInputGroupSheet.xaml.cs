/*
 * Code-behind for a XAML-defined sheet view built on SheetViewBase; its markup is compiled at
 * build time.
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
            // Builds the view from its XAML; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
