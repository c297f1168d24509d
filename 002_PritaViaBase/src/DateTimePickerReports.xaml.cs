/*
 * Code-behind for a XAML-defined view built on ContentViewBase rather than directly on
 * ContentView.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateTimePickerReports : ContentViewBase
    {
        public DateTimePickerReports()
        {
            // Builds the controls declared in the compiled XAML, so they exist before anything
            // uses them.
            InitializeComponent();
        }
    }
}
