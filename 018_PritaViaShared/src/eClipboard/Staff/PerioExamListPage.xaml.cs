using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using WeldaNex;
using RenneRen;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
    /// <summary>
    /// Page to display patient's perio exams
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioExamListPage : PageBase
    {
        #region Constructor
        /// <param name="patient">Patient for whom to view perio exams</param>
        /// <param name="eClipboardUserNumOverride">Override for opening e-clip without user ID in keys, only applicable for viewing from opt-out</param>
        public PerioExamListPage(PatientX patient, long eClipboardUserNumOverride = 0)
        {
            // InitializeComponent must run before BindingContext is set so the XAML bindings,
            // including the row commands reached through the page's BindingContext, exist to pick
            // up the view model.
            InitializeComponent();
            // An override of 0 is passed through unchanged when the caller gives none.
            BindingContext = new PerioExamListVM(patient,eClipboardUserNumOverride);
            IsClinical = true;
        }
        #endregion //Constructor
    }
}
