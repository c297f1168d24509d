/*
 * Builds the account page in code: balance labels and a selectable row list bound to the view
 * model, under a floating payment button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    using PritaVia.Base;
    using WeldaNex;

    public partial class PatientPaymentPage : PageBase
    {
        private PatientPaymentPage _patientPaymentPage;

        public PatientPaymentPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resources and the row templates are set up before the layout that uses them.
        /// </summary>
        private void InitializeComponent()
        {
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("_patientPaymentPage", this);
            if (StyleId == null)
            {
                StyleId = "_patientPaymentPage";
            }
            _patientPaymentPage = this;

            ResourceDictionary resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("ToShortDateConverter", new ToShortDateConverter());

            StatementRowTemplate statementRowLoader = new StatementRowTemplate();
            statementRowLoader.root = this;
            ControlTemplate statementRow = new ControlTemplate(statementRowLoader.LoadDataTemplate);
            statementRowLoader.parentValues = new object[] { statementRow, resources, this };
            resources.Add("StatementRow", statementRow);

            PaymentRowTemplate paymentRowLoader = new PaymentRowTemplate();
            paymentRowLoader.root = this;
            ControlTemplate paymentRow = new ControlTemplate(paymentRowLoader.LoadDataTemplate);
            paymentRowLoader.parentValues = new object[] { paymentRow, resources, this };
            resources.Add("PaymentRow", paymentRow);

            SetBinding(Page.TitleProperty, new Binding("ListPaySplits[0].PatGuranator.DisplayFullName", stringFormat: "Account: {0}"));

            ToolbarItem refreshItem = new ToolbarItem();
            refreshItem.Text = "Refresh";
            refreshItem.SetBinding(MenuItem.CommandProperty, new Binding("RefreshDataCommand"));
            ToolbarItems.Add(refreshItem);

            ToolbarItem manageItem = new ToolbarItem();
            manageItem.Text = "Manage";
            manageItem.SetBinding(MenuItem.CommandProperty, new Binding("ManageCommand"));
            ToolbarItems.Add(manageItem);

            ContentView contentView = new ContentView();
            contentView.HorizontalOptions = LayoutOptions.Fill;

            ODFloatingButtonView floatingButton = new ODFloatingButtonView();
            floatingButton.SetBinding(ODFloatingButtonView.ButtonClickCommandProperty, new Binding("PaymentCommand"));
            floatingButton.SetValue(ODFloatingButtonView.LocationProperty, ButtonLocation.BottomRight);
            floatingButton.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty, new Binding("IsPaymentsAllowed"));
            floatingButton.SetValue(ODFloatingButtonView.ButtonSizeProperty, 50);
            floatingButton.ButtonImageSource = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "PritaVia.Base.Resources.ic_payment_black.png" }).ProvideValue(null);

            DataTrigger hideTrigger = new DataTrigger(typeof(ODFloatingButtonView));
            hideTrigger.Binding = new Binding("IsPaymentsAllowed");
            hideTrigger.Value = "false";
            hideTrigger.Setters.Add(new Setter { Property = ODFloatingButtonView.IsButtonVisibleProperty, Value = false });
            floatingButton.Triggers.Add(hideTrigger);

            DataTrigger showTrigger = new DataTrigger(typeof(ODFloatingButtonView));
            showTrigger.Binding = new Binding("IsPaymentsAllowed");
            showTrigger.Value = "true";
            showTrigger.Setters.Add(new Setter { Property = ODFloatingButtonView.IsButtonVisibleProperty, Value = true });
            floatingButton.Triggers.Add(showTrigger);

            Grid grid = new Grid();
            grid.Padding = new Thickness(15);
            grid.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

            Label pendingLabel = new Label();
            Grid.SetRow(pendingLabel, 0);
            Grid.SetColumn(pendingLabel, 0);
            Grid.SetRowSpan(pendingLabel, 2);
            pendingLabel.Text = "* Payment Pending - May Not Be Reflected in Balance";
            pendingLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            pendingLabel.TextColor = (Color)Application.Current.Resources["colorLabelDark"];
            pendingLabel.HorizontalTextAlignment = TextAlignment.Start;
            pendingLabel.VerticalTextAlignment = TextAlignment.Center;
            pendingLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            grid.Children.Add(pendingLabel);

            Label statementBalanceLabel = new Label();
            Grid.SetRow(statementBalanceLabel, 0);
            Grid.SetColumn(statementBalanceLabel, 1);
            statementBalanceLabel.SetBinding(Label.TextProperty, new Binding("StatementBalance", stringFormat: "Last Statement Balance: {0:C}"));
            statementBalanceLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            statementBalanceLabel.TextColor = (Color)Application.Current.Resources["colorLabelDark"];
            statementBalanceLabel.HorizontalTextAlignment = TextAlignment.End;
            grid.Children.Add(statementBalanceLabel);

            Label paymentsLabel = new Label();
            Grid.SetRow(paymentsLabel, 1);
            Grid.SetColumn(paymentsLabel, 1);
            paymentsLabel.SetBinding(Label.TextProperty, new Binding("PaymentAmtSinceLastStatement", stringFormat: "Payments Since Last Statement: {0:C}"));
            paymentsLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            paymentsLabel.TextColor = (Color)Application.Current.Resources["colorLabelDark"];
            paymentsLabel.HorizontalTextAlignment = TextAlignment.End;
            grid.Children.Add(paymentsLabel);

            BoxView separator = new BoxView();
            separator.BackgroundColor = (Color)Application.Current.Resources["colorSeparator"];
            Grid.SetRow(separator, 2);
            Grid.SetColumnSpan(separator, 2);
            grid.Children.Add(separator);

            ScrollView scrollView = new ScrollView();
            Grid.SetRow(scrollView, 3);
            Grid.SetColumnSpan(scrollView, 2);

            ODSelectableStackLayout accountRows = new ODSelectableStackLayout();
            accountRows.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty, new Binding("ListAccountGridRows"));
            accountRows.BackgroundColor = Color.White;
            accountRows.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty, false);
            accountRows.SetBinding(ODSelectableStackLayout.SelectedItemProperty, new Binding("SelectedItem", BindingMode.TwoWay));

            AccountGridRowTemplate accountRowLoader = new AccountGridRowTemplate();
            accountRowLoader.root = this;
            DataTemplate accountRowTemplate = new DataTemplate(accountRowLoader.LoadDataTemplate);
            accountRowLoader.parentValues = new object[] { accountRowTemplate, accountRows, scrollView, grid, floatingButton, contentView, this };
            accountRows.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty, accountRowTemplate);

            scrollView.Content = accountRows;
            grid.Children.Add(scrollView);

            floatingButton.SetValue(ODFloatingButtonView.ViewBehindProperty, grid);
            contentView.Content = floatingButton;
            Content = contentView;
        }
    }
}
