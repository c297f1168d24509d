using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenneRen;

namespace PritaVia.Shared.Pages.Common
{
    /// <summary>
    /// Shows the 'selected' patient brief overview thumbnail in the upper portion of the ClinicianHome modular page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClinicianHomePatientView : PritaVia.Base.ContentViewBase
    {
        #region Bindable Props
        /// <summary>
        /// The selected Patient viewmodel to display in the overview pane.
        /// </summary>
        public static readonly BindableProperty PatientProperty =
            BindableProperty.Create(nameof(Patient), typeof(PatientX), typeof(ClinicianHomePatientView), default);
        /// <summary>
        /// The selected Patient viewmodel to display in the overview pane.
        /// </summary>
        [PritaVia.Base.ODBindableProperty(new string[] { "PatientImage" })]
        public PatientX Patient
        {
            // Returns null until a patient is set, since the property's default is the type
            // default. The header labels and the button enablement bind to PatientCur on the
            // binding context, so setting this property alone does not change them.
            get => (PatientX)GetValue(PatientProperty);
            set => SetValue(PatientProperty, value);
        }

        /// <summary>
        /// Patient-specific image (if presence in database), or default image resource if not.
        /// </summary>
        public static readonly BindableProperty PatientImageProperty =
            BindableProperty.Create(nameof(PatientImage), typeof(ImageSource), typeof(ClinicianHomePatientView),
                defaultValue: ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png", System.Reflection.Assembly.GetAssembly(typeof(PritaVia.Base.ViewModelBase))));
        /// <summary>
        /// Patient-specific image (if presence in database), or default image resource if not.
        /// </summary>
        public ImageSource PatientImage
        {
            // The circular photo binds here through x:Reference to this view, so it follows this
            // property whatever the binding context is. Until set, it returns the no-photo image
            // from the PritaVia.Base assembly. That one ImageSource is built once and shared by
            // every instance of this view.
            get => (ImageSource)GetValue(PatientImageProperty);
            // Setting null leaves the photo empty rather than restoring the no-photo default;
            // ClearValue restores it.
            set => SetValue(PatientImageProperty, value);
        }

        /// <summary>
        /// Personal workstation module button logic - for specific Patient image display. (See
        /// <see cref="PatientOverviewModel.Image_TappedAsync()"/>.)
        /// </summary>
        public static readonly BindableProperty PatientImageTapped_CommandProperty =
            BindableProperty.Create(nameof(PatientImageTapped_Command), typeof(PritaVia.Base.IAsyncCommand), typeof(ClinicianHomePatientView));
        /// <summary>
        /// Personal workstation module button logic - for specific Patient image display. (See
        /// <see cref="PatientOverviewModel.Image_TappedAsync()"/>.)
        /// </summary>
        public PritaVia.Base.IAsyncCommand PatientImageTapped_Command
        {
            // The photo's tap recognizer reads this through x:Reference to this view. While it is
            // null, tapping the photo does nothing.
            get => (PritaVia.Base.IAsyncCommand)GetValue(PatientImageTapped_CommandProperty);
            set => SetValue(PatientImageTapped_CommandProperty, value);
        }

        /// <summary>
        /// Personal workstation module button logic - for Treatment Plan display and editing. (See
        /// <see cref="PatientOverviewModel.TreatPlanModule_TappedAsync()"/>.)
        /// </summary>
        public static readonly BindableProperty TreatPlanModule_CommandProperty =
            BindableProperty.Create(nameof(TreatPlanModule_Command), typeof(PritaVia.Base.IAsyncCommand), typeof(ClinicianHomePatientView));
        /// <summary>
        /// Personal workstation module button logic - for Treatment Plan display and editing. (See
        /// <see cref="PatientOverviewModel.TreatPlanModule_TappedAsync()"/>.)
        /// </summary>
        public PritaVia.Base.IAsyncCommand TreatPlanModule_Command
        {
            // The Tx Plans button binds to a property of this name on the binding context, not on
            // this view. A value set here reaches the button only when the view is its own binding
            // context, and the same holds for the other five module buttons. Each button is
            // enabled only while PatientCur is non-null, through ActionButtonStyle, and that
            // style's triggers switch its colour and shadow with it.
            get => (PritaVia.Base.IAsyncCommand)GetValue(TreatPlanModule_CommandProperty);
            set => SetValue(TreatPlanModule_CommandProperty, value);
        }

        /// <summary>
        /// Personal workstation module button logic - for Patient Images display and escalation. (See
        /// <see cref="PatientOverviewModel.PatientImagesButton_TappedAsync()"/>.)
        /// </summary>
        public static readonly BindableProperty PatientImagesButton_CommandProperty =
            BindableProperty.Create(nameof(PatientImagesButton_Command), typeof(PritaVia.Base.IAsyncCommand), typeof(ClinicianHomePatientView));
        /// <summary>
        /// Personal workstation module button logic - for Patient Images display and escalation. (See
        /// <see cref="PatientOverviewModel.PatientImagesButton_TappedAsync()"/>.)
        /// </summary>
        public PritaVia.Base.IAsyncCommand PatientImagesButton_Command
        {
            // Feeds the Images button the same way as TreatPlanModule_Command.
            get => (PritaVia.Base.IAsyncCommand)GetValue(PatientImagesButton_CommandProperty);
            set => SetValue(PatientImagesButton_CommandProperty, value);
        }

        /// <summary>
        /// Personal workstation module button logic - for Patient Payment Plans display and editing. (See
        /// <see cref="PatientOverviewModel.PaymentPlanButton_TappedAsync()"/>.)
        /// </summary>
        public static readonly BindableProperty PaymentPlanButton_CommandProperty =
            BindableProperty.Create(nameof(PaymentPlanButton_Command), typeof(PritaVia.Base.IAsyncCommand), typeof(ClinicianHomePatientView));
        /// <summary>
        /// Personal workstation module button logic - for Patient Payment Plans display and editing. (See
        /// <see cref="PatientOverviewModel.PaymentPlanButton_TappedAsync()"/>.)
        /// </summary>
        public PritaVia.Base.IAsyncCommand PaymentPlanButton_Command
        {
            // Feeds the Pay Plans button the same way as TreatPlanModule_Command.
            get => (PritaVia.Base.IAsyncCommand)GetValue(PaymentPlanButton_CommandProperty);
            set => SetValue(PaymentPlanButton_CommandProperty, value);
        }

        /// <summary>
        /// Personal workstation deselect Patient logic. (See
        /// <see cref="PatientOverviewModel.Close_TappedAsync()"/>.)
        /// </summary>
        public static readonly BindableProperty DeselectPatient_CommandProperty =
            BindableProperty.Create(nameof(DeselectPatient_Command), typeof(PritaVia.Base.IAsyncCommand), typeof(ClinicianHomePatientView));
        /// <summary>
        /// Personal workstation deselect Patient logic. (See
        /// <see cref="PatientOverviewModel.Close_TappedAsync()"/>.)
        /// </summary>
        public PritaVia.Base.IAsyncCommand DeselectPatient_Command
        {
            get => (PritaVia.Base.IAsyncCommand)GetValue(DeselectPatient_CommandProperty);
            set => SetValue(DeselectPatient_CommandProperty, value);
        }

        /// <summary>
        /// Personal workstation module button logic - for Exam Sheet display and editing. (See
        /// <see cref="PatientOverviewModel.ExamSheets_TappedAsync()"/>.)
        /// </summary>
        public static readonly BindableProperty ExamSheetsButton_CommandProperty =
            BindableProperty.Create(nameof(ExamSheetsButton_Command), typeof(PritaVia.Base.IAsyncCommand), typeof(ClinicianHomePatientView));
        /// <summary>
        /// Personal workstation module button logic - for Exam Sheet display and editing. (See
        /// <see cref="PatientOverviewModel.ExamSheets_TappedAsync()"/>.)
        /// </summary>
        public PritaVia.Base.IAsyncCommand ExamSheetsButton_Command
        {
            // Feeds the Exam Sheets button the same way as TreatPlanModule_Command.
            get => (PritaVia.Base.IAsyncCommand)GetValue(ExamSheetsButton_CommandProperty);
            set => SetValue(ExamSheetsButton_CommandProperty, value);
        }

        /// <summary>
        /// Personal workstation module button logic - for Perio measure data display and editing. (See
        /// <see cref="PatientOverviewModel.Perio_TappedAsync()"/>.)
        /// </summary>
        public static readonly BindableProperty PerioButton_CommandProperty =
            BindableProperty.Create(nameof(PerioButton_Command), typeof(PritaVia.Base.IAsyncCommand), typeof(ClinicianHomePatientView));
        /// <summary>
        /// Personal workstation module button logic - for Perio measure data display and editing. (See
        /// <see cref="PatientOverviewModel.Perio_TappedAsync()"/>.)
        /// </summary>
        public PritaVia.Base.IAsyncCommand PerioButton_Command
        {
            // Feeds the Perio button the same way as TreatPlanModule_Command.
            get => (PritaVia.Base.IAsyncCommand)GetValue(PerioButton_CommandProperty);
            set => SetValue(PerioButton_CommandProperty, value);
        }

        /// <summary>
        /// Personal workstation module button logic - for consolidated Patient Medical Info display and editing. (See
        /// <see cref="PatientOverviewModel.Medicals_TappedAsync()"/>.)
        /// </summary>
        public static readonly BindableProperty MedicalInfoButton_CommandProperty =
            BindableProperty.Create(nameof(MedicalInfoButton_Command), typeof(PritaVia.Base.IAsyncCommand), typeof(ClinicianHomePatientView));
        /// <summary>
        /// Personal workstation module button logic - for consolidated Patient Medical Info display and editing. (See
        /// <see cref="PatientOverviewModel.Medicals_TappedAsync()"/>.)
        /// </summary>
        public PritaVia.Base.IAsyncCommand MedicalInfoButton_Command
        {
            // Feeds the Medical button the same way as TreatPlanModule_Command.
            get => (PritaVia.Base.IAsyncCommand)GetValue(MedicalInfoButton_CommandProperty);
            set => SetValue(MedicalInfoButton_CommandProperty, value);
        }
        #endregion Bindable Props


        #region ctors
        /// <summary>
        /// Constructor of this <see cref="ContentView"/> view.
        /// </summary>
        public ClinicianHomePatientView()
        {
            // Initialize the view UI components.
            InitializeComponent();
        }
        #endregion ctors
    } // class ClinicianHomePatientView
} // namespace PritaVia.Shared.Pages.Common
