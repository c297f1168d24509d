/*
 * Sets up a XAML page compiled at build time whose bindings read from a PatientEditVM made from
 * the given patient.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using PritaVia.Shared;

using WeldaNex;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientEditPage : PageBase
    {
        public PatientEditPage(PatientX patient)
        {
            InitializeComponent();

            // The controls from the XAML inherit this context, so their bindings resolve against
            // the view model.
            BindingContext = new PatientEditVM(patient);

        }
    }
}
