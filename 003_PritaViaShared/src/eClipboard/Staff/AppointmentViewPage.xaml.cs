/*
 * Builds, in code, the row layout for a list of appointment procedures. The template property
 * hands a factory method to DataTemplate, so each row gets its own eight-column grid with a
 * checkbox and seven labels bound to properties of that row's item. The checkbox color and the fee
 * converter come from FindResource, which looks in the page's resources before the application's.
 */
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentViewPage : PageBase
    {
        /// <summary>
        /// The getter creates a new DataTemplate on every read, and each call of CreateProcedureRow
        /// builds a separate view tree, so rows share no controls.
        /// </summary>
        public DataTemplate ProcedureRowTemplate => new DataTemplate(CreateProcedureRow);

        private object CreateProcedureRow()
        {
            Grid grid = new Grid { HorizontalOptions = LayoutOptions.End };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // Seven columns take one star each and the description takes five, so it gets 5/12 of
            // the width: in 1200 units, 500 for the description and 100 for each other column.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            CheckBox checkBox = new CheckBox { BackgroundColor = (Color)FindResource("colorLight") };
            Grid.SetColumn(checkBox, 0);
            // Enabled state binds to the context of the element named pageRoot rather than to the
            // row item, so one page-wide editing flag governs every row.
            checkBox.SetBinding(VisualElement.IsEnabledProperty, new Binding("BindingContext.IsEditing", source: FindByName("pageRoot")));
            // TwoWay mode writes each tick back to the row item's IsSelected.
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected", BindingMode.TwoWay));
            grid.Children.Add(checkBox);

            Label labelStatus = new Label();
            Grid.SetColumn(labelStatus, 1);
            labelStatus.SetBinding(Label.TextProperty, new Binding("ProcStatus"));
            grid.Children.Add(labelStatus);

            Label labelPriority = new Label();
            Grid.SetColumn(labelPriority, 2);
            labelPriority.SetBinding(Label.TextProperty, new Binding("PriorityDefName"));
            grid.Children.Add(labelPriority);

            Label labelTooth = new Label();
            Grid.SetColumn(labelTooth, 3);
            labelTooth.SetBinding(Label.TextProperty, new Binding("ToothNum"));
            grid.Children.Add(labelTooth);

            Label labelSurface = new Label();
            Grid.SetColumn(labelSurface, 4);
            labelSurface.SetBinding(Label.TextProperty, new Binding("Surf"));
            grid.Children.Add(labelSurface);

            Label labelCode = new Label();
            Grid.SetColumn(labelCode, 5);
            labelCode.SetBinding(Label.TextProperty, new Binding("ProcCode"));
            grid.Children.Add(labelCode);

            Label labelDescription = new Label();
            Grid.SetColumn(labelDescription, 6);
            labelDescription.SetBinding(Label.TextProperty, new Binding("Description"));
            grid.Children.Add(labelDescription);

            Label labelFee = new Label();
            Grid.SetColumn(labelFee, 7);
            // The fee text passes through the CurrencyFormat converter from the resource lookup.
            labelFee.SetBinding(Label.TextProperty, new Binding("ProcFee", converter: (IValueConverter)FindResource("CurrencyFormat")));
            grid.Children.Add(labelFee);

            return grid;
        }

        private object FindResource(string key)
        {
            // A page-level entry wins over an application-level one with the same key; when
            // Resources is null the lookup goes straight to the application.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
