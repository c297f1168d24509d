/*
 * Builds the payment page in code: refresh, card and payment toolbar commands, balance labels, and
 * a scrollable selectable account list, all bound to the binding context.
 */
using PritaVia.Base;
using Xamarin.Forms;
namespace PritaVia.Shared.Pages.Common {
    public partial class PatientPaymentPage : global::PritaVia.Base.PageBase {
        /// <summary>
        /// On phones the pending notice spans both columns and the balances stack below; otherwise
        /// the balances sit in the right column.
        /// </summary>
        private void InitializeComponent() {
            bool isPhone = Device.Idiom == TargetIdiom.Phone;
            double fontSizeMedium = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            if (StyleId == null) {
                StyleId = "_patientPaymentPage";
            }
            _patientPaymentPage = this;
            Title = isPhone ? "" : "Make Payments and ViewStatements";
            Resources.Add("ToShortDateConverter", new ToShortDateConverter());
            Resources.Add("ToShorterDateConverter", new ToShorterDateConverter());
            Resources.Add("StatementRow", new ControlTemplate(CreateStatementRow));
            Resources.Add("PaymentRow", new ControlTemplate(CreatePaymentRow));
            ToolbarItem toolbarItemRefresh = new ToolbarItem { Text = "Refresh" };
            toolbarItemRefresh.SetBinding(MenuItem.CommandProperty, "RefreshDataCommand");
            ToolbarItems.Add(toolbarItemRefresh);
            ToolbarItem toolbarItemManage = new ToolbarItem { Text = "|     Manage Cards" };
            toolbarItemManage.SetBinding(MenuItem.CommandProperty, "ManageCommand");
            ToolbarItems.Add(toolbarItemManage);
            ToolbarItem toolbarItemPayment = new ToolbarItem { Text = isPhone ? "|     Pay" : "|     Make Payment" };
            toolbarItemPayment.SetBinding(MenuItem.CommandProperty, "PaymentCommand");
            ToolbarItems.Add(toolbarItemPayment);
            ContentView contentView = new ContentView { HorizontalOptions = LayoutOptions.Fill };
            Grid grid = new Grid {
                Padding = isPhone ? new Thickness(3, 0) : new Thickness(15, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(isPhone ? 8 : 5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(isPhone ? 10 : 5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            Label labelPending = new Label {
                Text = "* Payment Pending - May Not Be Reflected in Balance",
                FontSize = fontSizeMedium,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(labelPending, 0);
            Grid.SetColumn(labelPending, 0);
            Grid.SetRowSpan(labelPending, isPhone ? 1 : 2);
            Grid.SetColumnSpan(labelPending, isPhone ? 2 : 1);
            labelPending.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
            grid.Children.Add(labelPending);
            Label labelStatementBalance = new Label {
                FontSize = fontSizeMedium,
                HorizontalTextAlignment = isPhone ? TextAlignment.Start : TextAlignment.End
            };
            Grid.SetRow(labelStatementBalance, isPhone ? 1 : 0);
            Grid.SetColumn(labelStatementBalance, isPhone ? 0 : 1);
            Grid.SetColumnSpan(labelStatementBalance, 1);
            labelStatementBalance.SetBinding(Label.TextProperty, new Binding("StatementBalance", stringFormat: "Last Statement Balance: {0:C}"));
            labelStatementBalance.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
            grid.Children.Add(labelStatementBalance);
            Label labelPaymentsSince = new Label {
                FontSize = fontSizeMedium,
                HorizontalTextAlignment = isPhone ? TextAlignment.Start : TextAlignment.End
            };
            Grid.SetRow(labelPaymentsSince, 1);
            Grid.SetColumn(labelPaymentsSince, 1);
            Grid.SetColumnSpan(labelPaymentsSince, 1);
            labelPaymentsSince.SetBinding(Label.TextProperty, new Binding("PaymentAmtSinceLastStatement", stringFormat: "Payments Since Last Statement: {0:C}"));
            labelPaymentsSince.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
            grid.Children.Add(labelPaymentsSince);
            BoxView boxViewSeparator = new BoxView {
                BackgroundColor = (Color)Application.Current.Resources["colorSeparator"]
            };
            Grid.SetRow(boxViewSeparator, 2);
            Grid.SetColumnSpan(boxViewSeparator, 2);
            grid.Children.Add(boxViewSeparator);
            ScrollView scrollView = new ScrollView();
            Grid.SetRow(scrollView, 3);
            Grid.SetColumnSpan(scrollView, 2);
            ODSelectableStackLayout selectableStackLayout = new ODSelectableStackLayout();
            selectableStackLayout.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty, "ListAccountGridRows");
            selectableStackLayout.SetValue(VisualElement.BackgroundColorProperty, Color.White);
            selectableStackLayout.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty, false);
            selectableStackLayout.SetBinding(ODSelectableStackLayout.SelectedItemProperty, new Binding("SelectedItem", BindingMode.TwoWay));
            selectableStackLayout.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty, new DataTemplate(CreateAccountGridRow));
            scrollView.Content = selectableStackLayout;
            grid.Children.Add(scrollView);
            contentView.Content = grid;
            Content = contentView;
        }
    }
}
