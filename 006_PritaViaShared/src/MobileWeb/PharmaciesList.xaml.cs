/*
 * Code-behind for a compiled XAML view built on ContentViewBase.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.MobileWeb
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PharmaciesList : ContentViewBase
    {
        public PharmaciesList()
        {
            // Builds the XAML-defined controls; without it named elements stay null.
            InitializeComponent();
        }
    }
}
