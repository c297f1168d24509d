/*
 * Code-behind for a Xamarin.Forms view whose content is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxReports : ContentView
    {
        public CheckBoxReports ()
        {
            InitializeComponent ();
        }
    }
}
