/*
 * Code-behind for a compiled XAML view whose only work is loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioSettings : ContentViewBase
    {
        public PerioSettings()
        {
            // Builds the controls declared in the paired XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
