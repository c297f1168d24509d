/*
 * Shows an exception to the user: the constructor binds the page to the exception and stores its
 * text once. Tapping toggles whether the error is shown, and the exit command resets two stored
 * values before closing the application.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExceptionPage : PageBase
    {
        /// <summary>
        /// Starts false, so the error text is hidden until the first tap flips it.
        /// </summary>
        public static readonly BindableProperty ShowErrorProperty = BindableProperty.Create(nameof(ShowError), typeof(bool), typeof(ExceptionPage), false, BindingMode.TwoWay);
        public bool ShowError
        {
            get => (bool)GetValue(ShowErrorProperty);
            set => SetValue(ShowErrorProperty, value);
        }
        public static readonly BindableProperty ExceptionTextProperty = BindableProperty.Create(nameof(ExceptionText), typeof(string), typeof(ExceptionPage), "", BindingMode.TwoWay);
        public string ExceptionText
        {
            get => (string)GetValue(ExceptionTextProperty);
            set => SetValue(ExceptionTextProperty, value);
        }

        public ExceptionPage(System.Exception ex)
        {
            InitializeComponent();
            BindingContext = ex;
            // Computed only here, so the page keeps the text from construction time.
            ExceptionText = ex.GetExceptionText();
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            ShowError = !ShowError;
        }

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public Command ExitApp_Command => new Command(async () =>
        {
            // Both values are reset before CloseApplication runs, so the reset is done before the
            // app closes.
            PersistentProperties.RegKeyNum = 0;
            PersistentProperties.LoginToken = "";

            PritaVia.Base.Injection.Resolve<IDeviceActions>().CloseApplication();
        });
    }
}
