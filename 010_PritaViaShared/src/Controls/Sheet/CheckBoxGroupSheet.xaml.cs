/*
 * Sheet view code-behind whose content comes wholly from its compiled XAML, loaded in the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.Controls;

namespace PritaVia.Shared.Controls.Sheet
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxGroupSheet : SheetViewBase
    {

        public CheckBoxGroupSheet()
        {
            InitializeComponent();
        }
    }
}
