/*
 * A Xamarin.Forms list cell whose layout comes from its XAML markup, compiled at build time by the
 * XamlCompilation attribute.
 */
using PritaVia.Base;
using PritaVia.Base.src;
using PritaVia.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = System.Drawing.Color;

namespace PritaVia.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutgoingViewCell : ViewCell
    {
        public OutgoingViewCell()
        {
            // Builds the XAML view tree for this cell; the cell shows no content without this
            // call.
            InitializeComponent();
        }
    }
}
