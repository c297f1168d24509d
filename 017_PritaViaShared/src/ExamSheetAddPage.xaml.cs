/*
 * Code-behind for a popup page: it loads its compiled XAML, then binds the page to the given
 * ExamSheetAddVM.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamSheetAddPage : PopupPageBase
    {
        public ExamSheetAddPage(ExamSheetAddVM vm)
        {
            InitializeComponent();

            this.BindingContext = vm;
        }
    }
}
