/*
 * Shows a compiled XAML popup page whose bindings read from the filter view model passed in.
 */
using PritaVia.Base;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamSheetFilterPage : PopupPageBase
    {
        public ExamSheetFilterPage(ExamSheetFilterVM vm) : base()
        {
            InitializeComponent();
            // The page uses the caller's view model rather than creating one.
            BindingContext = vm;
        }
    }
}
