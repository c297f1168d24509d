/*
 * Builds the row template for a list of appointments in code. Each row is a ViewCell holding a
 * two-column grid: start and end times sit on the left, and a disabled appointment item sits on
 * the right. Tapping a row runs ItemSelectedCommand with that row's item. Colors and the date
 * converter are resolved through the element tree, then the application's resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PritaVia.Shared.Controls {
    public partial class AppointmentListView : PritaVia.Base.ContentViewBase {

        private object LoadDataTemplate() {
            ViewCell viewCell=new ViewCell();
            // Each cell gets its own NameScope, so names registered inside one row stay in that
            // row's scope.
            NameScope.SetNameScope(viewCell,new NameScope());
            // Star widths 1 and 5 split the width that remains after the 1-unit spacing, giving
            // about a sixth to the times and five sixths to the appointment.
            Grid grid=new Grid() {
                HorizontalOptions=LayoutOptions.FillAndExpand,
                ColumnSpacing=1,
                Padding=new Thickness(0,1,0,0),
                RowDefinitions={
                    new RowDefinition { Height=GridLength.Auto },
                },
                ColumnDefinitions={
                    new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) },
                    new ColumnDefinition { Width=new GridLength(5,GridUnitType.Star) },
                },
            };
            TapGestureRecognizer tapGestureRecognizer=new TapGestureRecognizer();
            // The source is the element registered as "_AppointmentListView", not the row's item,
            // so the command comes from that element while each row supplies the parameter.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,new Binding("ItemSelectedCommand",source:FindByName("_AppointmentListView")));
            // The "." path passes the whole bound row item as the command parameter.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty,new Binding("."));
            grid.GestureRecognizers.Add(tapGestureRecognizer);
            StackLayout stackLayoutTimes=new StackLayout() {
                Orientation=StackOrientation.Horizontal,
                HorizontalOptions=LayoutOptions.FillAndExpand,
                BackgroundColor=Color.White,
            };
            Grid.SetColumn(stackLayoutTimes,0);
            Label labelStartTime=new Label() {
                FontAttributes=FontAttributes.Bold,
                FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                TextColor=(Color)GetStaticResource("colorPrimary"),
            };
            // The "hh:mm tt" string is handed to the converter as its parameter, and the same
            // converter and parameter are used for the end time.
            labelStartTime.SetBinding(Label.TextProperty,new Binding("StartTime",converter:(IValueConverter)GetStaticResource("DatetimeConverter"),converterParameter:"hh:mm tt"));
            stackLayoutTimes.Children.Add(labelStartTime);
            Label labelEndTime=new Label() {
                TextColor=(Color)GetStaticResource("colorPrimary"),
            };
            labelEndTime.SetBinding(Label.TextProperty,new Binding("EndTime",converter:(IValueConverter)GetStaticResource("DatetimeConverter"),converterParameter:"hh:mm tt"));
            stackLayoutTimes.Children.Add(labelEndTime);
            grid.Children.Add(stackLayoutTimes);
            StackLayout stackLayoutAppt=new StackLayout() {
                HorizontalOptions=LayoutOptions.FillAndExpand,
                BackgroundColor=Color.White,
            };
            Grid.SetColumn(stackLayoutAppt,1);
            // The item is disabled so it does not act on input itself; the row's tap command is on
            // the grid.
            AppointmentTimeSlotItem appointmentTimeSlotItem=new AppointmentTimeSlotItem() {
                Margin=new Thickness(0,0,0,2),
                HasShadow=false,
                IsEnabled=false,
            };
            // A fixed hour height of 50 is set directly, so every row uses the same scale.
            appointmentTimeSlotItem.SetValue(AppointmentTimeSlotItem.HourHeightProperty,50d);
            appointmentTimeSlotItem.SetBinding(AppointmentTimeSlotItem.AppointmentAccentColorProperty,new Binding("ApptCur.HygienistColor"));
            // The background comes from the item's ApptColorWithSelection, so the row's highlight
            // is driven by its data.
            appointmentTimeSlotItem.SetBinding(VisualElement.BackgroundColorProperty,new Binding("ApptColorWithSelection"));
            appointmentTimeSlotItem.VerticalOptions=LayoutOptions.FillAndExpand;
            stackLayoutAppt.Children.Add(appointmentTimeSlotItem);
            grid.Children.Add(stackLayoutAppt);
            viewCell.View=grid;
            return viewCell;
        }

        /// <summary>
        /// Returns the first match, checking this element first and then each ancestor in turn, and
        /// falls back to Application.Current's resources after that.
        /// </summary>
        private object GetStaticResource(string key) {
            Element element=this;
            while(element!=null) {
                // Ancestors that are not VisualElement are passed over, because only
                // VisualElement's Resources are checked.
                if(element is VisualElement visualElement && visualElement.Resources!=null && visualElement.Resources.TryGetValue(key,out object value)) {
                    return value;
                }
                element=element.Parent;
            }
            if(Application.Current!=null && Application.Current.Resources!=null && Application.Current.Resources.TryGetValue(key,out object appValue)) {
                return appValue;
            }
            // A missing key throws rather than returning null, which would fail later in the casts
            // made by the callers.
            throw new KeyNotFoundException("StaticResource not found for key "+key);
        }
    }
}
