/*
 * Popup page that loads its compiled XAML layout and binds it to the ExamSheetFilterVM passed to
 * its constructor.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamSheetFilterPage : PopupPageBase
    {
        public ExamSheetFilterPage(ExamSheetFilterVM vm)
        {
            InitializeComponent();
            BindingContext = vm;
        }
    }
}
