/*
 * A view cell whose content comes from its XAML markup, compiled at build time.
 */
using PritaVia.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PritaVia.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutgoingViewCell : ViewCell
    {
        public OutgoingViewCell()
        {
            // Builds the views declared in XAML; without this call the cell has no content.
            InitializeComponent();
        }
    }
}
