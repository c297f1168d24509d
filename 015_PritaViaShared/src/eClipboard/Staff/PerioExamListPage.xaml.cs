/*
 * Page code-behind that loads its compiled XAML layout, then binds it to a view model built from
 * the given patient and user-number override.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class PerioExamListPage : PageBase {

    /// <summary>
    /// The override defaults to zero and is passed unchanged to the view model.
    /// </summary>
    public PerioExamListPage(PatientX patient, long eClipboardUserNumOverride=0) {
      InitializeComponent();
      BindingContext = new PerioExamListVM(patient, eClipboardUserNumOverride);
    }

  }
}
