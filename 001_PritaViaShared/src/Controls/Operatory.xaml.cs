/*
 * A Xamarin.Forms view built from compiled XAML that exposes one bindable height-per-hour value
 * for its bindings to read.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages\\Staff\\Appointments\\Operatory\\Operatory.xaml")]
    public partial class Operatory : ContentViewBase {
        /// <summary>
        /// OneWayToSource sends this control's value out to a bound source, starting from 70, and
        /// never takes it back.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create(
            propertyName: "HourHeight",
            returnType: typeof(double),
            declaringType: typeof(Operatory),
            defaultValue: 70d,
            BindingMode.OneWayToSource,
            propertyChanged: null);

        public double HourHeight {
            get { return (double) GetValue(HourHeightProperty); }
            set { SetValue(HourHeightProperty, value); }
        }

        /// <summary>
        /// InitializeComponent builds the XAML-defined children.
        /// </summary>
        public Operatory() {
            InitializeComponent();
        }
    }
}
