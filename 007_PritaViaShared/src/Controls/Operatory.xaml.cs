/*
 * A content view built from compiled XAML that exposes a bindable double HourHeight, defaulting to
 * 70.0.
 */
using PritaVia.Base;
using PritaVia.Shared.Models;
using PritaVia.Shared.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Operatory : ContentViewBase
    {
        #region HourHeight Property
        /// <summary>
        /// Its default binding mode is TwoWay, so a value changed inside the control flows back to
        /// the bound source without a Mode being given.
        /// </summary>
        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create(propertyName: "HourHeight", returnType: typeof(double), declaringType: typeof(Operatory), defaultValue: 70.0, defaultBindingMode: BindingMode.TwoWay);
        public double HourHeight
        {
            get { return (double)GetValue(HourHeightProperty); }
            set { SetValue(HourHeightProperty, value); }
        }
        #endregion

        public Operatory()
        {
            // Builds the XAML-defined children; named elements are usable only after this call.
            InitializeComponent();
        }

    }
}
