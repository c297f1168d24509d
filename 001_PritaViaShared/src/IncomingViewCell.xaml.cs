/*
 * A list cell whose layout comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomingViewCell : ViewCell
    {
        public IncomingViewCell()
        {
            // Builds the layout defined in XAML; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
