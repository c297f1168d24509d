/*
 * Loads a resource dictionary defined in XAML, compiled at build time instead of parsed at
 * runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheetResourceDictionary : ResourceDictionary
    {
        public SheetResourceDictionary()
        {
            InitializeComponent();
        }
    }
}
