/*
 * A StackLayout control built from compiled XAML that exposes a bindable HourHeight, defaulting to
 * 70 and bound one-way, whose change callback writes each new value back through the property
 * setter.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiTimeSlotItem : StackLayout
    {
        #region Properties

        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create("HourHeight", typeof(double), typeof(MultiTimeSlotItem), 70d, BindingMode.OneWay,
                propertyChanged: HourHeightPropertyChanged);
        /// <summary>
        /// Writing the value that is already stored does not raise propertyChanged again, so this
        /// callback does not recurse.
        /// </summary>
        private static void HourHeightPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MultiTimeSlotItem)bindable).HourHeight = (double)newValue;
        }
        public double HourHeight
        {
            get => (double)GetValue(HourHeightProperty);
            set => SetValue(HourHeightProperty, value);
        }

        #endregion

        public MultiTimeSlotItem()
        {
            InitializeComponent();
        }
    }
}
