/*
 * Builds, in code, the list cell for one appointment row. It makes a two-column grid: the left
 * column shows the start and end times through a converter found in the application resources, and
 * the right column lists the row's ListAppts items using a template selector from dynamic
 * resources. Tapping anywhere on the grid runs ItemSelectedCommand from the enclosing
 * AppointmentListView and passes the row's data. FindResource supplies the converter and falls
 * back to null when it cannot find it.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
    public partial class AppointmentListView : ContentViewBase
    {
        private sealed partial class AppointmentTemplate
        {
            /// <summary>
            /// Each call builds a new ViewCell and view tree, so no controls are shared between
            /// rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell viewCell = new ViewCell();
                Grid grid = new Grid();
                grid.HorizontalOptions = LayoutOptions.FillAndExpand;
                grid.ColumnSpacing = 1d;
                grid.Padding = new Thickness(1d, 0d);
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                // The cell's binding context is the row item, so the command is found by walking
                // up to the ancestor AppointmentListView.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("ItemSelectedCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AppointmentListView))));
                // The "." path passes the row's whole binding context as the command parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tapGestureRecognizer);
                // Star widths split the width 1:5. For example, 60 units of space gives the times
                // column 10 and the appointments column 50, before padding and spacing.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                StackLayout stackLayoutTimes = new StackLayout();
                Grid.SetColumn(stackLayoutTimes, 0);
                stackLayoutTimes.Orientation = StackOrientation.Horizontal;
                stackLayoutTimes.HorizontalOptions = LayoutOptions.FillAndExpand;
                Label labelStartTime = new Label();
                labelStartTime.FontAttributes = FontAttributes.Bold;
                labelStartTime.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                labelStartTime.SetDynamicResource(Label.TextColorProperty, "colorPrimary");
                // If FindResource returns null, the as cast gives a null converter and the label
                // shows StartTime unconverted. The converter receives the pattern string as its
                // parameter.
                labelStartTime.SetBinding(Label.TextProperty,
                    new Binding("StartTime", converter: FindResource("DatetimeConverter") as IValueConverter, converterParameter: "hh:mm tt"));
                stackLayoutTimes.Children.Add(labelStartTime);
                Label labelEndTime = new Label();
                labelEndTime.SetDynamicResource(Label.TextColorProperty, "colorPrimary");
                labelEndTime.SetBinding(Label.TextProperty,
                    new Binding("EndTime", converter: FindResource("DatetimeConverter") as IValueConverter, converterParameter: "hh:mm tt"));
                stackLayoutTimes.Children.Add(labelEndTime);
                grid.Children.Add(stackLayoutTimes);
                StackLayout stackLayoutAppts = new StackLayout();
                Grid.SetColumn(stackLayoutAppts, 1);
                stackLayoutAppts.Orientation = StackOrientation.Vertical;
                stackLayoutAppts.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ListAppts"));
                // The selector is set as a dynamic resource, so its later definition or
                // replacement in resources is still picked up. Each ListAppts item gets the
                // template the selector chooses.
                stackLayoutAppts.SetDynamicResource(BindableLayout.ItemTemplateSelectorProperty, "multiTimeSlotTemplateSelector");
                grid.Children.Add(stackLayoutAppts);
                viewCell.View = grid;
                return viewCell;
            }

            private static object FindResource(string key)
            {
                // The null check covers the case where no Application exists yet. A missing key
                // also returns null.
                if(Application.Current != null && Application.Current.Resources.TryGetValue(key, out object value))
                {
                    return value;
                }
                return null;
            }
        }
    }
}
