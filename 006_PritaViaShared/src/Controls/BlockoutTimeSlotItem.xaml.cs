/*
 * A stack-layout control whose child views come from its compiled XAML, created in the
 * constructor. It exposes a bindable HourHeight that bindings or styles can set.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlockoutTimeSlotItem : StackLayout {
        /// <summary>
        /// Reads return 70 until a value is set.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
                               BindableProperty.Create(nameof(HourHeight), typeof(double), typeof(BlockoutTimeSlotItem), 70d
                               , propertyChanged: HourHeightPropertyChanged);
        public double HourHeight {
            get {
                return (double)GetValue(HourHeightProperty);
            }
            set {
                SetValue(HourHeightProperty, value);
            }
        }
        /// <summary>
        /// Runs after HourHeight changes and writes the new value back through the setter.
        /// </summary>
        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue) {
            ((BlockoutTimeSlotItem)bindable).HourHeight = (double)newValue;
        }
        public BlockoutTimeSlotItem() {
            // Builds the child views declared in the XAML; they don't exist until this runs.
            InitializeComponent();
        }
    }
}
