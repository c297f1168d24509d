/*
 * Loads a resource dictionary defined in XAML, parsed at runtime because XAML compilation is
 * skipped.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class PritaViaResourceDictionary : ResourceDictionary
    {
        public PritaViaResourceDictionary()
        {
            InitializeComponent();

            // Set after InitializeComponent, so it replaces any XAML entry with this key.
            this["spaceStr"] = " ";
        }
    }
}
