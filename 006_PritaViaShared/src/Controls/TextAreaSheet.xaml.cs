/*
 * A sheet view whose layout comes from its paired XAML markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using PritaVia.Shared.Controls;

namespace PritaVia.Shared.Controls
{
    public partial class TextAreaSheet : SheetViewBase
    {
        public TextAreaSheet()
        {
            // Loads the XAML-declared content; without this call the sheet stays empty.
            InitializeComponent();
        }
    }
}
