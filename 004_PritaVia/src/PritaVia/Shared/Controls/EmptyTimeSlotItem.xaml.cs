/*
 * Code-behind for a StackLayout whose layout lives entirely in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyTimeSlotItem : StackLayout
    {
        public EmptyTimeSlotItem()
        {
            // Must stay first so the markup's children exist before any further setup.
            InitializeComponent();
        }
    }
}
