/*
 * Code-behind for a XAML-defined view whose markup is compiled at build time rather than parsed at
 * runtime.
 */
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecuritySettings : ContentViewBase
    {
        public SecuritySettings()
        {
            // Builds the controls declared in the paired XAML; named elements stay null until this
            // call runs.
            InitializeComponent ();
        }
    }
}
