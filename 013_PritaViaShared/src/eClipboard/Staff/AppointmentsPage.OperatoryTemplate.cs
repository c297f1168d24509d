/*
 * Declares three bindable sizing properties on the appointments page and builds the data template
 * used for each operatory column. Every column the template creates binds its hour height and
 * overall height to the page's properties, and its drag-and-drop commands to the page's
 * BindingContext. Changing HourHeight or TotalHeight on the page therefore pushes the new value to
 * every column already created.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    public partial class AppointmentsPage : PageBase
    {
        /// <summary>
        /// Each Operatory built by CreateOperatoryTemplate binds to this property, so setting it
        /// updates all columns at once.
        /// </summary>
        public double HourHeight { get => (double)GetValue(HourHeightProperty); set => SetValue(HourHeightProperty, value); }
        public double TotalHeight { get => (double)GetValue(TotalHeightProperty); set => SetValue(TotalHeightProperty, value); }
        public double OpWidth { get => (double)GetValue(OpWidthProperty); set => SetValue(OpWidthProperty, value); }

        public static readonly BindableProperty OpWidthProperty =
            BindableProperty.Create(
                "OpWidth",
                typeof(double),
                typeof(AppointmentsPage),
                200.0,
                BindingMode.TwoWay);

        public static readonly BindableProperty HourHeightProperty =
            BindableProperty.Create(
                "HourHeight",
                typeof(double),
                typeof(AppointmentsPage),
                70.0, // Default value
                BindingMode.TwoWay);

        /// <summary>
        /// The 1680 default is 24 × 70, the default HourHeight, but nothing here recomputes
        /// TotalHeight when HourHeight changes.
        /// </summary>
        public static readonly BindableProperty TotalHeightProperty =
            BindableProperty.Create(
                "TotalHeight",
                typeof(double),
                typeof(AppointmentsPage),
                1680.0, // Default value
                BindingMode.TwoWay);

        private DataTemplate CreateOperatoryTemplate()
        {
            // The factory lambda runs once per item the template is applied to, so each Operatory
            // gets its own fresh set of bindings.
            return new DataTemplate(() =>
            {
                Operatory operatory = new Operatory
                {
                    WidthRequest = 150,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The source is apptPage rather than the column's own BindingContext, which the
                // list item would otherwise supply.
                operatory.SetBinding(Operatory.HourHeightProperty,
                    new Binding("HourHeight", source: apptPage));
                // These paths go through BindingContext, so they resolve against whatever object
                // the page's BindingContext holds and follow it if it is replaced.
                operatory.SetBinding(Operatory.AppointmentDropCommandProperty,
                    new Binding("BindingContext.AppointmentDropCommand", source: apptPage));
                operatory.SetBinding(Operatory.AppointmentDragStartCommandProperty,
                    new Binding("BindingContext.AppointmentDragStartCommand", source: apptPage));
                operatory.SetBinding(Operatory.AppointmentDragCompletedCommandProperty,
                    new Binding("BindingContext.AppointmentDragCompletedCommand", source: apptPage));
                // HeightRequest tracks TotalHeight, while WidthRequest stays at the fixed 150 set
                // above.
                operatory.SetBinding(VisualElement.HeightRequestProperty,
                    new Binding("TotalHeight", source: apptPage));
                return operatory;
            });
        }
    }
}
