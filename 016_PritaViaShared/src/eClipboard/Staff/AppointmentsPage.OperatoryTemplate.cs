/*
 * Builds the item template for operatory columns on the appointments page, binding each column's
 * sizing and drag-and-drop commands to the page rather than to the column's own item.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    public partial class AppointmentsPage : PageBase
    {

        public static readonly BindableProperty OpWidthProperty = BindableProperty.Create("OpWidth", typeof(double), typeof(AppointmentsPage), 200.0, BindingMode.OneWay);

        public static readonly BindableProperty HourHeightProperty = BindableProperty.Create("HourHeight", typeof(double), typeof(AppointmentsPage), 70.0, BindingMode.OneWay);

        /// <summary>
        /// The default is 24 × 70 = 1680, a full day at the default hour height of 70.
        /// </summary>
        public static readonly BindableProperty TotalHeightProperty = BindableProperty.Create("TotalHeight", typeof(double), typeof(AppointmentsPage), 24.0 * 70.0, BindingMode.OneWay);

        private DataTemplate CreateOperatoryTemplate()
        {
            // The factory runs once for each generated item, so every column gets its own
            // Operatory and its own bindings.
            return new DataTemplate(() =>
            {
                Operatory operatory = new Operatory();
                operatory.WidthRequest = 150.0;
                operatory.HorizontalOptions = LayoutOptions.FillAndExpand;
                operatory.SetBinding(Operatory.HourHeightProperty, new Binding("HourHeight", source: apptPage));
                // The explicit apptPage source makes these paths read commands from the page's
                // BindingContext instead of the item's context, and they follow any change to it.
                operatory.SetBinding(Operatory.AppointmentDropCommandProperty, new Binding("BindingContext.AppointmentDropCommand", source: apptPage));
                operatory.SetBinding(Operatory.AppointmentDragStartCommandProperty, new Binding("BindingContext.AppointmentDragStartCommand", source: apptPage));
                operatory.SetBinding(Operatory.AppointmentDragCompletedCommandProperty, new Binding("BindingContext.AppointmentDragCompletedCommand", source: apptPage));
                // Column height tracks TotalHeight on apptPage.
                operatory.SetBinding(VisualElement.HeightRequestProperty, new Binding("TotalHeight", source: apptPage));
                return operatory;
            });
        }
    }
}
