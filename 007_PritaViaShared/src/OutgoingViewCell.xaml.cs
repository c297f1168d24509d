/*
 * A list cell whose layout comes from its XAML markup, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutgoingViewCell : ViewCell
    {

        public OutgoingViewCell()
        {
            // Builds the cell's XAML-defined content; without it the cell shows nothing.
            InitializeComponent();
        }

    }
}
