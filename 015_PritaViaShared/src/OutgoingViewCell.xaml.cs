/*
 * A list cell whose views are declared in XAML that is compiled at build time.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutgoingViewCell : ViewCell
    {
        public OutgoingViewCell()
        {
            // Builds the XAML-declared views into this cell, which otherwise has no content.
            InitializeComponent();
        }
    }
}
