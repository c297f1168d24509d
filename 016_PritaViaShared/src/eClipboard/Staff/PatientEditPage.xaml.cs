/*
 * Builds a compiled XAML page for editing one patient, binding its controls to a view model made
 * from the given PatientX.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LM = xCodeBase.Helper.LogManager;
using xCodeBase;
using xCodeBase.Helper;
using PritaVia.Base;
using WeldaNex_RentaNix;
using RenneRen;
using xCodeBase.OI;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientEditPage : PageBase
    {
        public PatientEditPage(PatientX patient)
        {
            InitializeComponent();
            // Set after InitializeComponent, so the XAML-declared bindings already exist and
            // resolve against this view model.
            BindingContext = new PatientEditVM(patient);
        }
    }
}
