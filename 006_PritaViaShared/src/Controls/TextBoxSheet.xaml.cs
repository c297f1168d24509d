/*
 * Code-behind for a compiled XAML control whose constructor only builds its markup-defined
 * content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextBoxSheet
    {
        public TextBoxSheet()
        {
            InitializeComponent();
        }
    }
}
