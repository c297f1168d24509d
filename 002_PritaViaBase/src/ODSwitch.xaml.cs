/*
 * Extends the Xamarin.Forms Switch with bindable settings that XAML or bindings can set: a
 * command, a validation group, a required flag and the message for a missing value. Each CLR
 * property reads and writes its BindableProperty through GetValue and SetValue, so bound values
 * and values set in code share one store.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODSwitch : Switch
    {
        /// <summary>
        /// Registered under the literal name "ToggledCommand" with a null default, so the getter
        /// returns null until a command is assigned.
        /// </summary>
        public static BindableProperty ToggledCommandProperty = BindableProperty.Create("ToggledCommand", typeof(System.Windows.Input.ICommand), typeof(ODSwitch), null, propertyChanged: null);

        public System.Windows.Input.ICommand ToggledCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(ToggledCommandProperty);
            set => SetValue(ToggledCommandProperty, value);
        }

        public static readonly BindableProperty GroupValidatorProperty =
            BindableProperty.Create(nameof(GroupValidator), typeof(ValidationGroupBehavior), typeof(ODSwitch));

        public ValidationGroupBehavior GroupValidator
        {
            get { return (ValidationGroupBehavior)GetValue(GroupValidatorProperty); }
            set { SetValue(GroupValidatorProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so a switch counts as optional unless marked required.
        /// </summary>
        public static readonly BindableProperty IsRequiredProperty =
            BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(ODSwitch), defaultValue: false);

        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }

        public static readonly BindableProperty IsRequiredErrorMessageProperty =
            BindableProperty.Create(nameof(IsRequiredErrorMessage), typeof(string), typeof(ODSwitch), defaultValue: "This is required.");

        public string IsRequiredErrorMessage
        {
            get { return (string)GetValue(IsRequiredErrorMessageProperty); }
            set { SetValue(IsRequiredErrorMessageProperty, value); }
        }

        public ODSwitch()
        {
            // Loads the compiled XAML paired with this partial class.
            InitializeComponent();
        }
    }
}
