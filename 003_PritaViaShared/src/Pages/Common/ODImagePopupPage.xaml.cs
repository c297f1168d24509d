/*
 * Shows a patient image in a popup page whose bindings resolve against the supplied view model.
 * The constructor loads the XAML, sets the view model as binding context, then assigns the image.
 * PatientImage falls back to an embedded no-photo picture only until it is set, and the
 * constructor always sets it, even to null.
 */
using FFImageLoading.Forms;
using PritaVia.Base;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODImagePopupPage : Base.PopupPageBase
    {
        public ODImagePopupPage(ODImagePopupVM vm, ImageSource patientImage)
        {
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model once it is assigned
            // here.
            BindingContext = vm;
            PatientImage = patientImage;
        }

        public static readonly BindableProperty BackgroundTapped_CommandProperty = BindableProperty.Create(nameof(BackgroundTapped_Command),
            typeof(IAsyncCommand),
            typeof(ODImagePopupPage));
        public IAsyncCommand BackgroundTapped_Command
        {
            get => (IAsyncCommand)GetValue(BackgroundTapped_CommandProperty);
            set => SetValue(BackgroundTapped_CommandProperty, value);
        }

        public static readonly BindableProperty PatientImageProperty = BindableProperty.Create(nameof(PatientImage),
            typeof(ImageSource),
            typeof(ODImagePopupPage),
            ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png", Assembly.GetAssembly(typeof(ViewModelBase))));
        public ImageSource PatientImage
        {
            get => (ImageSource)GetValue(PatientImageProperty);
            set => SetValue(PatientImageProperty, value);
        }
    }
}
