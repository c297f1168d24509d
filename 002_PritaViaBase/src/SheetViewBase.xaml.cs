/*
 * A Xamarin.Forms content view whose layout comes from compiled XAML and which exposes a bindable
 * validation group.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SheetViewBase : ContentView
    {
        /// <summary>
        /// Defaults to null and binds two-way, so a validator assigned inside the view is pushed
        /// back to the bound source.
        /// </summary>
        public static readonly BindableProperty GroupValidatorProperty = BindableProperty.Create(nameof(GroupValidator), typeof(ValidationGroupBehavior), typeof(SheetViewBase), default(ValidationGroupBehavior), BindingMode.TwoWay);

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

        public SheetViewBase()
        {
            // Builds the XAML-declared children, which exist only after this call.
            InitializeComponent();
        }
    }
}
