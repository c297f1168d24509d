/*
 * Reusable content view whose layout lives entirely in its compiled XAML.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StringInputReports : ContentView
    {
        public StringInputReports()
        {
            // Instantiates the declared controls.
            InitializeComponent();
        }
    }
}
