/*
 * Code-behind for a view whose layout comes from compiled XAML markup, loaded when the view is
 * constructed.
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
            // Builds the XAML-defined content; named elements from the markup are unset until this
            // runs.
            InitializeComponent();
        }
    }
}
