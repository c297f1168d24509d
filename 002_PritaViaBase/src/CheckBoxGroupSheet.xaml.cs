/*
 * Sheet view whose content is declared entirely in its compiled XAML markup.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBoxGroupSheet : SheetViewBase
    {
       

        public CheckBoxGroupSheet()
        {
            // Builds the controls declared in that markup.
            InitializeComponent();
            
        }
    }
}
