/*
 * Code-behind for a compiled XAML view that exposes one tooth object and four colors as bindable
 * properties, so the markup and any parent can bind to them. Each CLR wrapper reads and writes its
 * value through GetValue and SetValue, so bindings see every change. The constructor only loads
 * the XAML.
 */
using PritaVia.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioToothTop : ContentViewBase {

        #region bindable props

        /// <summary>
        /// Defaults to null, so XAML bindings that reach into Tooth must cope with no tooth until
        /// one is assigned.
        /// </summary>
        public static BindableProperty ToothProperty = BindableProperty.Create(
                        "Tooth",
                        typeof(PerioToothBindable),
                        typeof(PerioToothTop),
                        null
                        );

        /// <summary>
        /// Defaults to Color.White; because the declared return type is Color, SetValue rejects
        /// values of other types, which keeps the cast in the getter valid.
        /// </summary>
        public static new BindableProperty PlaqueColorProperty = BindableProperty.Create(
                "PlaqueColor",
                typeof(Color),
                typeof(PerioToothBottom),
                Color.White
                );

        public Color PlaqueColor {
            get { return (Color)GetValue(PlaqueColorProperty); }
            set { SetValue(PlaqueColorProperty, value); }
        }

        public static new BindableProperty CalculusColorProperty = BindableProperty.Create(
                "CalculusColor",
                typeof(Color),
                typeof(PerioToothBottom),
                Color.White
                );

        public Color CalculusColor {
            get { return (Color)GetValue(CalculusColorProperty); }
            set { SetValue(CalculusColorProperty, value); }
        }

        public static new BindableProperty BleedingColorProperty = BindableProperty.Create(
                "BleedingColor",
                typeof(Color),
                typeof(PerioToothBottom),
                Color.White
                );

        public Color BleedingColor {
            get { return (Color)GetValue(BleedingColorProperty); }
            set { SetValue(BleedingColorProperty, value); }
        }

        public static new BindableProperty SuppurationColorProperty = BindableProperty.Create(
                "SuppurationColor",
                typeof(Color),
                typeof(PerioToothBottom),
                Color.White
                );

        public Color SuppurationColor {
            get { return (Color)GetValue(SuppurationColorProperty); }
            set { SetValue(SuppurationColorProperty, value); }
        }

        /// <summary>
        /// Assigning a new object through SetValue raises the change for this property, so bound
        /// elements in the XAML pick up the replacement.
        /// </summary>
        public PerioToothBindable Tooth {
            get { return (PerioToothBindable)GetValue(ToothProperty); }
            set { SetValue(ToothProperty, value); }
        }

        #endregion bindable props

        /// <summary>
        /// InitializeComponent builds the visual tree from the compiled XAML and must run before
        /// any named element of the view is used.
        /// </summary>
        public PerioToothTop() {
            InitializeComponent();
        }
    }
}
