/*
 * Sheet view built on SheetViewBase whose whole layout comes from its compiled XAML partial.
 */
using PritaVia.Base;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedInputGroupSheet : SheetViewBase
    {
        public MedInputGroupSheet()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
