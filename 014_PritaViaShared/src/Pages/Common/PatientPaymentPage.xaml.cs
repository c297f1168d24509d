/*
 * Builds a page in code that shows statement and payment totals and a selectable, scrolling list
 * of account rows, with toolbar buttons bound to refresh, card and payment commands.
 */
using WeldaNex;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PageBase
    {
        private PatientPaymentPage _patientPaymentPage;

        public PatientPaymentPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so this title replaces the one set there for each
            // device idiom.
            Title = "Make Payments and View$nStatements".Localize();
        }

        /// <summary>
        /// On phones, the pending note spans both columns and the two totals share row 1; on other
        /// devices, the totals stack in the right column.
        /// </summary>
        private void InitializeComponent()
        {
            bool isPhone = Device.Idiom == TargetIdiom.Phone;
            _patientPaymentPage = this;
            Title = isPhone ? "" : "Make Payments and ViewStatements";
            Resources.Add("ToShortDateConverter", new ToShortDateConverter());
            Resources.Add("ToShorterDateConverter", new ToShorterDateConverter());
            Resources.Add("StatementRow", CreateStatementTemplate());
            Resources.Add("PaymentRow", new ControlTemplate(LoadPaySplitsTemplate));
            ToolbarItem toolbarItemRefresh = new ToolbarItem { Text = "Refresh" };
            toolbarItemRefresh.SetBinding(Xamarin.Forms.MenuItem.CommandProperty, "RefreshDataCommand");
            ToolbarItems.Add(toolbarItemRefresh);
            ToolbarItem toolbarItemManage = new ToolbarItem { Text = "|     Manage Cards" };
            toolbarItemManage.SetBinding(Xamarin.Forms.MenuItem.CommandProperty, "ManageCommand");
            ToolbarItems.Add(toolbarItemManage);
            ToolbarItem toolbarItemPay = new ToolbarItem { Text = isPhone ? "|     Pay" : "|     Make Payment" };
            toolbarItemPay.SetBinding(Xamarin.Forms.MenuItem.CommandProperty, "PaymentCommand");
            ToolbarItems.Add(toolbarItemPay);
            Grid grid = new Grid
            {
                Padding = isPhone ? new Thickness(3, 0) : new Thickness(15, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(isPhone ? 8 : 5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(isPhone ? 10 : 5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            double fontSizeMedium = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            Label labelPending = new Label
            {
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
            Label labelStatementBalance = new Label
            {
                FontSize = fontSizeMedium,
                HorizontalTextAlignment = isPhone ? TextAlignment.Start : TextAlignment.End
            };
            Grid.SetRow(labelStatementBalance, isPhone ? 1 : 0);
            Grid.SetColumn(labelStatementBalance, isPhone ? 0 : 1);
            Grid.SetColumnSpan(labelStatementBalance, 1);
            labelStatementBalance.SetBinding(Label.TextProperty, "StatementBalance", stringFormat: "Last Statement Balance: {0:C}");
            labelStatementBalance.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
            grid.Children.Add(labelStatementBalance);
            Label labelPaymentsSince = new Label
            {
                FontSize = fontSizeMedium,
                HorizontalTextAlignment = isPhone ? TextAlignment.Start : TextAlignment.End
            };
            Grid.SetRow(labelPaymentsSince, 1);
            Grid.SetColumn(labelPaymentsSince, 1);
            Grid.SetColumnSpan(labelPaymentsSince, 1);
            labelPaymentsSince.SetBinding(Label.TextProperty, "PaymentAmtSinceLastStatement", stringFormat: "Payments Since Last Statement: {0:C}");
            labelPaymentsSince.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
            grid.Children.Add(labelPaymentsSince);
            BoxView boxViewSeparator = new BoxView
            {
                BackgroundColor = (Color)Application.Current.Resources["colorSeparator"]
            };
            Grid.SetRow(boxViewSeparator, 2);
            Grid.SetColumnSpan(boxViewSeparator, 2);
            grid.Children.Add(boxViewSeparator);
            ODSelectableStackLayout stackLayoutRows = new ODSelectableStackLayout
            {
                BackgroundColor = Color.White
            };
            stackLayoutRows.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty, "ListAccountGridRows");
            stackLayoutRows.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty, false);
            stackLayoutRows.SetBinding(ODSelectableStackLayout.SelectedItemProperty, "SelectedItem", BindingMode.TwoWay);
            stackLayoutRows.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty, new DataTemplate(LoadAccountGridRowTemplate));
            ScrollView scrollView = new ScrollView
            {
                Content = stackLayoutRows
            };
            Grid.SetRow(scrollView, 3);
            Grid.SetColumnSpan(scrollView, 2);
            grid.Children.Add(scrollView);
            ContentView contentView = new ContentView
            {
                HorizontalOptions = LayoutOptions.Fill,
                Content = grid
            };
            Content = contentView;
        }
    }
}
