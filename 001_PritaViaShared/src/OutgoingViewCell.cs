/*
 * Xamarin.Forms cell whose layout is declared in XAML compiled at build time.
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
            // Builds the views declared in XAML for this cell.
            InitializeComponent();
        }
    }
}
