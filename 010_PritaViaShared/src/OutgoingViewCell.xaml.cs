/*
 * Xamarin.Forms list cell whose layout comes from XAML compiled at build time; the constructor
 * just loads that markup.
 */
using Lottie.Forms;
using PritaVia.Base;
using PritaVia.Base.Controls;
using PritaVia.Base.Controls.SignaturePad;
using WeldaNex.ZennoTo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PritaVia.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutgoingViewCell : ViewCell
    {
        public OutgoingViewCell()
        {
            // Builds the XAML-declared views, so any code added here that uses named elements must
            // come after this call.
            InitializeComponent();
        }
    }
}
