/*
 * Builds the staff appointment page and, in code, the grid used as the template for one procedure
 * row. Each row binds a disabled check box and seven labels to properties of the row's data.
 * Converters are looked up with FindResource, which checks the page's resources before the
 * application's.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppointmentViewPage : PageBase {
        public AppointmentViewPage ()
        {
            InitializeComponent ();
			// Must follow InitializeComponent, which loads the page's XAML-declared elements.
			this._collapseView.DataBindingComplete();
        }

        ///<summary>Builds one procedure row: a read-only "on appointment" check box followed by the procedure's columns.</summary>
        private View LoadProcedureRowTemplate()
        {
            var view = new Grid();
            view.HorizontalOptions = LayoutOptions.End;
            // Eight columns totalling 12 stars: six at 1 star, Description at 5 and the fee at 1.
            // On a 1200-unit-wide row, Description gets 500 units and each other column gets 100.
            for (int i = 0; i < 6; i++) {
                view.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }
            view.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            view.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var isOnSetApt = new CheckBox();
            Grid.SetColumn(isOnSetApt, 0);
            isOnSetApt.IsEnabled = false;
            // Checked only when the converter finds IsOnSetApt equal to "Yes". Disabled above so
            // the box only displays the value.
            isOnSetApt.SetBinding(CheckBox.IsCheckedProperty,
                new Binding("IsOnSetApt", converter: (IValueConverter)FindResource("EnumIsEqualConverter"), converterParameter: "Yes"));
            view.Children.Add(isOnSetApt);

            AddLabel(view, 1, new Binding("ProcStatus"));
            AddLabel(view, 2, new Binding("PriorityDefName"));
            AddLabel(view, 3, new Binding("ToothNum"));
            AddLabel(view, 4, new Binding("Surf"));
            AddLabel(view, 5, new Binding("ProcCode"));
            AddLabel(view, 6, new Binding("Description"));
            AddLabel(view, 7, new Binding("ProcFee", converter: (IValueConverter)FindResource("CurrencyFormat")));
            return view;
        }

        private static void AddLabel(Grid view, int column, BindingBase textBinding)
        {
            var label = new Label();
            Grid.SetColumn(label, column);
            label.SetBinding(Label.TextProperty, textBinding);
            view.Children.Add(label);
        }

        private object FindResource(string key)
        {
            // A page-level resource wins over an application resource with the same key. A key
            // missing from both reaches the application dictionary's indexer, which throws.
            if (Resources != null && Resources.TryGetValue(key, out object value)) {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
