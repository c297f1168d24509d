/*
 * Code-behind whose layout comes from compiled XAML; it adds nothing beyond construction.
 */
using PritaVia.ControlInterface;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComboBoxSheet : Base.SheetViewBase
    {        
        public ComboBoxSheet()
        {
            // Named XAML elements exist only after this call.
            InitializeComponent();
        }
    }
}
