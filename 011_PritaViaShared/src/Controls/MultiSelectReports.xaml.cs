/*
 * A content view compiled from its XAML; the code-behind only builds the layout declared there.
 */
using PritaVia.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Point = System.Drawing.Point;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiSelectReports : ContentView
    {
        public MultiSelectReports() : base()
        {
            // Without this call, the children declared in the XAML are never created.
            this.InitializeComponent();
        }
    }
}
