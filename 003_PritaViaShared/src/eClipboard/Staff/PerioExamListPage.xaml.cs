/*
 * Shows a patient's perio exam list: the compiled XAML page is built first, then bound to a
 * PerioExamListVM made from the patient and the optional user number override.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
   [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class PerioExamListPage : PageBase
   {
      /// <summary>
      /// The override defaults to 0 and is passed unchanged to the view model; the page itself
      /// never reads it.
      /// </summary>
      public PerioExamListPage(PatientX patient, long eClipboardUserNumOverride = 0) {
         InitializeComponent();

         //Binding Context
         BindingContext = new PerioExamListVM(patient,eClipboardUserNumOverride);
         IsClinical = true;
      }

   }//end PerioExamListPage
}
