/*
 * Code-behind for the settings secondary view: its constructor only loads the XAML layout, which
 * is compiled.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsSecondaryView : ContentViewBase
    {
        public SettingsSecondaryView()
        {
            InitializeComponent();
        }
    }
}
