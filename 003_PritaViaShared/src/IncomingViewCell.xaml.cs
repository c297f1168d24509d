/*
 * A Xamarin.Forms cell whose layout is defined in XAML compiled at build time.
 */
namespace PritaVia.Shared
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomingViewCell : ViewCell
    {
        public IncomingViewCell()
        {
            // Builds the cell's views from that XAML.
            InitializeComponent();
        }
    }
}
