/*
 * A list cell whose content is declared in XAML and compiled at build time.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomingViewCell : ViewCell
    {
        public IncomingViewCell()
        {
            // Builds the cell's child views from the XAML markup.
            InitializeComponent();
        }
    }
}
