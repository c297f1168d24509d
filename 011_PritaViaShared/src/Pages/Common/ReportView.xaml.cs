/*
 * Code-behind for a compiled XAML view deriving from ContentViewBase, whose constructor only
 * builds its declared layout.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using PritaVia.Shared.LocaleLanguage.Resources.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportPage : ContentViewBase
    {
        public ReportPage()
        {
            // Named XAML elements stay null until InitializeComponent runs, so code using them
            // must come after it.
            InitializeComponent();
        }
    }
}
