using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneRen = WeldaNex;

namespace PritaVia.Shared.eClipboard.Staff {
    /// <summary>
    /// Partial class for ErxViewPage.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErxViewPage : PageBase {

        #region Constructors

        /// <summary>
        /// Constructor for ErxViewPage.
        /// </summary>
        /// <param name="patient">Patient: The PritaVia PatientX of the patient</param>
        public ErxViewPage(RenneRen.PatientX patient) {
            // InitializeComponent builds the XAML controls; their bindings for the patient name,
            // WebView URL, loading state and errors then resolve against the view model assigned
            // below.
            InitializeComponent();

            //Use this view-page pair to display the DoseSpot web browser
            BindingContext = new ErxViewVM(patient);
        }
        #endregion Constructors

    }
}
