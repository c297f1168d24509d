/*
 * Shows a popup page built from its XAML, whose bindings resolve against the ExamSheetAddVM passed
 * in by the caller.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamSheetAddPage : PopupPageBase
    {
        public ExamSheetAddPage(ExamSheetAddVM vm)
        {
            InitializeComponent();
            // Child controls inherit this context, so their XAML bindings read from and write to
            // this view model.
            BindingContext = vm;
        }
    }
}
