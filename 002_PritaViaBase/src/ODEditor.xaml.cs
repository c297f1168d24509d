/*
 * Extends the Xamarin.Forms Editor with bindable settings for a line limit and for required-field
 * validation, plus a read-only flag derived from AutoSize. All settings live in the
 * BindableProperty store, so XAML bindings and styles can set them, and the constructor loads the
 * compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODEditor : Editor
    {
        #region MaxLines
        /// <summary>
        /// Defaults to 1; this class only stores the value and never uses it to limit the text.
        /// </summary>
        public static BindableProperty MaxLinesProperty = BindableProperty.Create(propertyName: "MaxLines", returnType: typeof(int), declaringType: typeof(ODEditor), defaultValue: 1, defaultBindingMode: BindingMode.OneWay);


        public int MaxLines
        {
            get { return (int)GetValue(MaxLinesProperty); }
            set
            {
                SetValue(MaxLinesProperty, value);
                // SetValue notifies only on an actual change, so this extra call raises
                // PropertyChanged even when the same value is assigned.
                OnPropertyChanged("MaxLines");
            }
        }


        #endregion  MaxLines

        #region Validation

        /// <summary>
        /// Defaults to null; the editor just holds the group reference, and TwoWay lets a binding
        /// receive values set here.
        /// </summary>
        public static readonly BindableProperty GroupValidatorProperty =
BindableProperty.Create(propertyName: "GroupValidator", returnType: typeof(ValidationGroupBehavior), declaringType: typeof(ODEditor), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public ValidationGroupBehavior GroupValidator
        {
            get
            {
                return (ValidationGroupBehavior)GetValue(GroupValidatorProperty);
            }

            set
            {
                SetValue(GroupValidatorProperty, value);
            }
        }

        /// <summary>
        /// Defaults to false, so an editor is optional unless markup sets it.
        /// </summary>
        public static readonly BindableProperty IsRequiredProperty =
     BindableProperty.Create(propertyName: "IsRequired", returnType: typeof(bool), declaringType: typeof(ODEditor), defaultValue: false, defaultBindingMode: BindingMode.TwoWay);

        public bool IsRequired
        {
            get
            {
                return (bool)GetValue(IsRequiredProperty);
            }

            set { SetValue(IsRequiredProperty, value); }
        }

        public static readonly BindableProperty IsRequiredErrorMessageProperty =
BindableProperty.Create(propertyName: "IsRequiredErrorMessage", returnType: typeof(string), declaringType: typeof(ODEditor), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public string IsRequiredErrorMessage
        {
            get
            {
                return (string)GetValue(IsRequiredErrorMessageProperty);
            }

            set { SetValue(IsRequiredErrorMessageProperty, value); }
        }

        #endregion Validation

        /// <summary>
        /// Computed on each read and not bindable, so no change notification fires when AutoSize
        /// changes; for example, Disabled yields false.
        /// </summary>
        public bool IsExpandable
        {
            get
            {
                return AutoSize == EditorAutoSizeOption.TextChanges;
            }
        }

        /// <summary>
        /// InitializeComponent applies the markup defined in the matching XAML file.
        /// </summary>
        public ODEditor()
        {
            InitializeComponent();
        }
    }
}
