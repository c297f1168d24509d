/*
 * Backs a XAML-defined view, with its markup compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecuritySettings : ContentViewBase
    {
        public SecuritySettings()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
