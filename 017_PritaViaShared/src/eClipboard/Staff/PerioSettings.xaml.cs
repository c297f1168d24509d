/*
 * Code-behind for a view laid out in XAML that is compiled at build time; it adds no logic of its
 * own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioSettings : ContentViewBase
    {
        public PerioSettings()
        {
            // Builds the controls from the compiled XAML; named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
