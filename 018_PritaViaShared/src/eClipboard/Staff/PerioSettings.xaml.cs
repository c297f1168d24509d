/*
 * Code-behind for a content view whose layout is defined in XAML that is compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioSettings : ContentViewBase
    {
        public PerioSettings()
        {
            // Builds the XAML layout; any x:Name fields stay null until this call returns.
            InitializeComponent();
        }
    }
}
