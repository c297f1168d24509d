/*
 * Popup page that compiles its XAML and takes its view model from the caller.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ExamSheetFilterPage : PritaVia.Base.PopupPageBase {

    public ExamSheetFilterPage(ExamSheetFilterVM vm) : base() {
      InitializeComponent();
      // The context is set after the controls are built, so their bindings resolve against the
      // supplied view model.
      this.BindingContext=vm;
    }
  }
}
