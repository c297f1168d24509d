/*
 * An Entry control, with its markup compiled from XAML, that carries validation settings as
 * bindable properties: a ValidationGroupBehavior reference, required and integer flags with their
 * error messages, and a border-visibility flag. The class only stores these values through
 * GetValue and SetValue and performs no checking itself, so any validation or drawing based on
 * them happens in code that reads the properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODEntry : Entry
    {
        public ODEntry()
        {
            // InitializeComponent loads the compiled XAML for this partial class, and without it
            // the markup-defined settings are not applied.
            InitializeComponent();
        }      
        
        #region GroupValidator BindableProperty

        /// <summary>
        /// Two-way binding lets a bound source receive the group object set on the control, and the
        /// default is null, so code reading GroupValidator must allow for an entry with no group.
        /// </summary>
        public static readonly BindableProperty GroupValidatorProperty =
            BindableProperty.Create(nameof(GroupValidator), typeof(ValidationGroupBehavior), typeof(ODEntry), default(ValidationGroupBehavior), BindingMode.TwoWay);

        public ValidationGroupBehavior GroupValidator
        {
            get { return (ValidationGroupBehavior)GetValue(GroupValidatorProperty); }
            set { SetValue(GroupValidatorProperty, value); }
        }

        #endregion

        #region IsRequired BindableProperty

        /// <summary>
        /// Defaults to false, so an entry counts as optional unless markup or a binding sets it.
        /// </summary>
        public static readonly BindableProperty IsRequiredProperty =
            BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(ODEntry), false, BindingMode.TwoWay);

        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }

        #endregion

        #region IsValidInteger BindableProperty

        public static readonly BindableProperty IsValidIntegerProperty =
            BindableProperty.Create(nameof(IsValidInteger), typeof(bool), typeof(ODEntry), false, BindingMode.TwoWay);

        public bool IsValidInteger
        {
            get { return (bool)GetValue(IsValidIntegerProperty); }
            set { SetValue(IsValidIntegerProperty, value); }
        }

        #endregion

        #region IsValidIntegerErrorMessage BindableProperty

        /// <summary>
        /// Both error-message properties default to null, and nothing here supplies fallback text.
        /// </summary>
        public static readonly BindableProperty IsValidIntegerErrorMessageProperty =
            BindableProperty.Create(nameof(IsValidIntegerErrorMessage), typeof(string), typeof(ODEntry), default(string), BindingMode.TwoWay);

        public string IsValidIntegerErrorMessage
        {
            get { return (string)GetValue(IsValidIntegerErrorMessageProperty); }
            set { SetValue(IsValidIntegerErrorMessageProperty, value); }
        }

        #endregion

        #region IsRequiredErrorMessage BindableProperty

        public static readonly BindableProperty IsRequiredErrorMessageProperty =
            BindableProperty.Create(nameof(IsRequiredErrorMessage), typeof(string), typeof(ODEntry), default(string), BindingMode.TwoWay);

        public string IsRequiredErrorMessage
        {
            get { return (string)GetValue(IsRequiredErrorMessageProperty); }
            set { SetValue(IsRequiredErrorMessageProperty, value); }
        }

        #endregion

        #region IsBorderVisible BindableProperty

        /// <summary>
        /// Unlike the other properties, this one binds one-way and defaults to true, so a border is
        /// shown unless it is turned off.
        /// </summary>
        public static readonly BindableProperty IsBorderVisibleProperty =
            BindableProperty.Create(nameof(IsBorderVisible), typeof(bool), typeof(ODEntry), true, BindingMode.OneWay);

        public bool IsBorderVisible
        {
            get { return (bool)GetValue(IsBorderVisibleProperty); }
            set { SetValue(IsBorderVisibleProperty, value); }
        }

        #endregion
    }
}
