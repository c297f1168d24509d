/*
 * Content view code-behind with no logic of its own; its layout comes entirely from the compiled
 * XAML loaded by the constructor.
 */
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StringInputReports : ContentView
    {
        public StringInputReports()
        {
            this.InitializeComponent();
        }

    }
}
