/*
 * Exposes a patient, a patient image and a set of async commands as bindable properties of a
 * reusable content view, so that a hosting page can bind them in XAML. Every property flows one
 * way, from the binding source into the view. The view adds no logic beyond loading its compiled
 * XAML in the constructor, so what each command does, and when it runs, is decided entirely by
 * whatever the host binds to it.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RenneRen;
using FFImageLoading.Forms;

namespace PritaVia.Shared.Pages.Common {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClinicianHomePatientView : ContentViewBase {
        public ClinicianHomePatientView() {
            // Builds the compiled XAML layout; it must run before any named child element of the
            // view is touched.
            InitializeComponent();
        }

        /// <summary>
        /// Defaults to null, so the layout has to cope with no patient until the host binds one,
        /// and OneWay means changes made inside the view are never written back to the source.
        /// </summary>
        public static readonly BindableProperty PatientProperty = BindableProperty.Create(nameof(Patient), typeof(PatientX), typeof(ClinicianHomePatientView), null, BindingMode.OneWay);
        [ODBindablePropertyAttribute(new string[] { "PatientImage" })]
        public PatientX Patient {
            get => (PatientX)GetValue(PatientProperty);
            set => SetValue(PatientProperty, value);
        }

        /// <summary>
        /// The default is an image read from an embedded resource in the assembly that defines
        /// ViewModelBase, so a placeholder shows whenever nothing is bound. That default object is
        /// created once, when the static field initializes, and is shared as the default by every
        /// instance of the view.
        /// </summary>
        public static readonly BindableProperty PatientImageProperty = BindableProperty.Create(nameof(PatientImage), typeof(ImageSource), typeof(ClinicianHomePatientView), ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png", typeof(ViewModelBase).Assembly), BindingMode.OneWay);
        public ImageSource PatientImage {
            get => (ImageSource)GetValue(PatientImageProperty);
            set => SetValue(PatientImageProperty, value);
        }

        /// <summary>
        /// Like every command property below, it defaults to null, so a host that leaves one
        /// unbound leaves it null for anything in the layout that binds to it.
        /// </summary>
        public static readonly BindableProperty PatientImageTapped_CommandProperty = BindableProperty.Create(nameof(PatientImageTapped_Command), typeof(IAsyncCommand), typeof(ClinicianHomePatientView), null, BindingMode.OneWay);
        public IAsyncCommand PatientImageTapped_Command {
            get => (IAsyncCommand)GetValue(PatientImageTapped_CommandProperty);
            set => SetValue(PatientImageTapped_CommandProperty, value);
        }

        public static readonly BindableProperty TreatPlanModule_CommandProperty = BindableProperty.Create(nameof(TreatPlanModule_Command), typeof(IAsyncCommand), typeof(ClinicianHomePatientView), null, BindingMode.OneWay);
        public IAsyncCommand TreatPlanModule_Command {
            get => (IAsyncCommand)GetValue(TreatPlanModule_CommandProperty);
            set => SetValue(TreatPlanModule_CommandProperty, value);
        }

        public static readonly BindableProperty PatientImagesButton_CommandProperty = BindableProperty.Create(nameof(PatientImagesButton_Command), typeof(IAsyncCommand), typeof(ClinicianHomePatientView), null, BindingMode.OneWay);
        public IAsyncCommand PatientImagesButton_Command {
            get => (IAsyncCommand)GetValue(PatientImagesButton_CommandProperty);
            set => SetValue(PatientImagesButton_CommandProperty, value);
        }

        public static readonly BindableProperty PaymentPlanButton_CommandProperty = BindableProperty.Create(nameof(PaymentPlanButton_Command), typeof(IAsyncCommand), typeof(ClinicianHomePatientView), null, BindingMode.OneWay);
        public IAsyncCommand PaymentPlanButton_Command {
            get => (IAsyncCommand)GetValue(PaymentPlanButton_CommandProperty);
            set => SetValue(PaymentPlanButton_CommandProperty, value);
        }

        public static readonly BindableProperty DeselectPatient_CommandProperty = BindableProperty.Create(nameof(DeselectPatient_Command), typeof(IAsyncCommand), typeof(ClinicianHomePatientView), null, BindingMode.OneWay);
        public IAsyncCommand DeselectPatient_Command {
            get => (IAsyncCommand)GetValue(DeselectPatient_CommandProperty);
            set => SetValue(DeselectPatient_CommandProperty, value);
        }

        public static readonly BindableProperty ExamSheetsButton_CommandProperty = BindableProperty.Create(nameof(ExamSheetsButton_Command), typeof(IAsyncCommand), typeof(ClinicianHomePatientView), null, BindingMode.OneWay);
        public IAsyncCommand ExamSheetsButton_Command {
            get => (IAsyncCommand)GetValue(ExamSheetsButton_CommandProperty);
            set => SetValue(ExamSheetsButton_CommandProperty, value);
        }

        /// <summary>
        /// To add another command slot, repeat this same pair: a static BindableProperty registered
        /// under the wrapper's name via nameof, and a wrapper that only calls GetValue and
        /// SetValue. Bindings set values through the BindableProperty without going through the
        /// wrapper, so logic placed in a setter would not run for them.
        /// </summary>
        public static readonly BindableProperty PerioButton_CommandProperty = BindableProperty.Create(nameof(PerioButton_Command), typeof(IAsyncCommand), typeof(ClinicianHomePatientView), null, BindingMode.OneWay);
        public IAsyncCommand PerioButton_Command {
            get => (IAsyncCommand)GetValue(PerioButton_CommandProperty);
            set => SetValue(PerioButton_CommandProperty, value);
        }
    }
}
