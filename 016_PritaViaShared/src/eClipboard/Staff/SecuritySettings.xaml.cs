/*
 * Code-behind for a compiled-XAML view; construction only loads the markup.
 */
using PritaVia.Base;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecuritySettings : ContentViewBase
    {
        public SecuritySettings()
        {
            // Named XAML elements are null until this call builds them.
            InitializeComponent();
        }
    }
}
