/*
 * Builds the account payment page in code, binding balance labels, a selectable account-row list
 * and a floating payment button to view-model properties.
 */
using PritaVia.Base;
using PritaVia.Shared.ViewModels.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PageBase
    {
        private PatientPaymentPage _patientPaymentPage;

        public PatientPaymentPage ()
		{
			InitializeComponent ();
		}

        private void InitializeComponent()
        {
            _patientPaymentPage = this;
            ResourceDictionary resources = new ResourceDictionary();
            resources.Add("ToShortDateConverter", new ToShortDateConverter());
            resources.Add("StatementRow", new ControlTemplate(LoadStatementRowTemplate));
            resources.Add("PaymentRow", new ControlTemplate(LoadPaymentRowTemplate));
            Resources = resources;
            SetBinding(TitleProperty, new Binding("ListPaySplits[0].PatGuranator.DisplayFullName", stringFormat: "Account: {0}"));

            ToolbarItem refreshItem = new ToolbarItem { Text = "Refresh" };
            refreshItem.SetBinding(MenuItem.CommandProperty, new Binding("RefreshDataCommand"));
            ToolbarItems.Add(refreshItem);
            ToolbarItem manageItem = new ToolbarItem { Text = "Manage" };
            manageItem.SetBinding(MenuItem.CommandProperty, new Binding("ManageCommand"));
            ToolbarItems.Add(manageItem);

            ContentView contentView = new ContentView { HorizontalOptions = LayoutOptions.Fill };

            ODFloatingButtonView floatingButton = new ODFloatingButtonView();
            floatingButton.SetBinding(ODFloatingButtonView.ButtonClickCommandProperty, new Binding("PaymentCommand"));
            floatingButton.SetValue(ODFloatingButtonView.LocationProperty, ButtonLocation.BottomRight);
            floatingButton.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty, new Binding("IsPaymentsAllowed"));
            floatingButton.SetValue(ODFloatingButtonView.ButtonSizeProperty, 50);
            floatingButton.ButtonImageSource = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "PritaVia.Base.Resources.ic_payment_black.png" }).ProvideValue(null);

            DataTrigger hideButtonTrigger = new DataTrigger(typeof(ODFloatingButtonView)) { Binding = new Binding("IsPaymentsAllowed"), Value = "false" };
            hideButtonTrigger.Setters.Add(new Setter { Property = ODFloatingButtonView.IsButtonVisibleProperty, Value = false });
            floatingButton.Triggers.Add(hideButtonTrigger);
            DataTrigger showButtonTrigger = new DataTrigger(typeof(ODFloatingButtonView)) { Binding = new Binding("IsPaymentsAllowed"), Value = "true" };
            showButtonTrigger.Setters.Add(new Setter { Property = ODFloatingButtonView.IsButtonVisibleProperty, Value = true });
            floatingButton.Triggers.Add(showButtonTrigger);

            Grid grid = new Grid { Padding = new Thickness(15), HorizontalOptions = LayoutOptions.FillAndExpand };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

            double mediumFontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            Color colorLabelDark = (Color)Application.Current.Resources["colorLabelDark"];

            Label pendingLabel = new Label
            {
                Text = "* Payment Pending - May Not Be Reflected in Balance",
                FontSize = mediumFontSize,
                TextColor = colorLabelDark,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(pendingLabel, 0);
            Grid.SetColumn(pendingLabel, 0);
            Grid.SetRowSpan(pendingLabel, 2);
            grid.Children.Add(pendingLabel);

            Label statementBalanceLabel = new Label
            {
                FontSize = mediumFontSize,
                TextColor = colorLabelDark,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(statementBalanceLabel, 0);
            Grid.SetColumn(statementBalanceLabel, 1);
            statementBalanceLabel.SetBinding(Label.TextProperty, new Binding("StatementBalance", stringFormat: "Last Statement Balance: {0:C}"));
            grid.Children.Add(statementBalanceLabel);

            Label paymentsLabel = new Label
            {
                FontSize = mediumFontSize,
                TextColor = colorLabelDark,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetRow(paymentsLabel, 1);
            Grid.SetColumn(paymentsLabel, 1);
            paymentsLabel.SetBinding(Label.TextProperty, new Binding("PaymentAmtSinceLastStatement", stringFormat: "Payments Since Last Statement: {0:C}"));
            grid.Children.Add(paymentsLabel);

            BoxView separator = new BoxView { BackgroundColor = (Color)Application.Current.Resources["colorSeparator"] };
            Grid.SetRow(separator, 2);
            Grid.SetColumnSpan(separator, 2);
            grid.Children.Add(separator);

            ScrollView scrollView = new ScrollView();
            Grid.SetRow(scrollView, 3);
            Grid.SetColumnSpan(scrollView, 2);
            ODSelectableStackLayout accountRows = new ODSelectableStackLayout { BackgroundColor = Color.White };
            accountRows.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty, new Binding("ListAccountGridRows"));
            accountRows.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty, false);
            accountRows.SetBinding(ODSelectableStackLayout.SelectedItemProperty, new Binding("SelectedItem", BindingMode.TwoWay));
            accountRows.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty, new DataTemplate(LoadAccountRowTemplate));
            scrollView.Content = accountRows;
            grid.Children.Add(scrollView);

            floatingButton.SetValue(ODFloatingButtonView.ViewBehindProperty, grid);
            contentView.Content = floatingButton;
            Content = contentView;
        }
    }
}
