/*
 * A ViewCell whose layout is declared in its paired XAML, which is compiled at build time.
 */
using Lottie.Forms;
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
            // Builds the cell's views from the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
