/*
 * Builds a reusable content view from its XAML markup, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxReports : ContentView
    {
        public CheckBoxReports()
        {
            InitializeComponent();
        }
    }
}
