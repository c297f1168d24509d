/*
 * A Xamarin.Forms content view whose layout is defined in XAML and compiled at build time.
 */
using PritaVia.Base.Interfaces;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiSelectReports : ContentView
    {
        public MultiSelectReports()
        {
           
            // Builds the XAML-declared children; elements named in the XAML stay null until this
            // runs.
            InitializeComponent();
        }

  
    }
}
