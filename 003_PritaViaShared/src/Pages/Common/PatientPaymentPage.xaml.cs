/*
 * Builds the payment page's layout in code, binding balances, account rows and toolbar commands.
 */
using PritaVia.Base;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		/// <summary>
		/// On phones, the title, padding, row heights and label positions change.
		/// </summary>
		private void InitializeComponent()
		{
			bool isPhone = Device.Idiom == TargetIdiom.Phone;
			_patientPaymentPage = this;
			Title = isPhone ? "" : "Make Payments and ViewStatements";
			Resources.Add("ToShortDateConverter", new ToShortDateConverter());
			Resources.Add("ToShorterDateConverter", new ToShorterDateConverter());
			Resources.Add("StatementRow", new ControlTemplate(CreateStatementRowTemplate));
			Resources.Add("PaymentRow", new ControlTemplate(CreatePaymentRowTemplate));

			ToolbarItem refreshItem = new ToolbarItem { Text = "Refresh" };
			refreshItem.SetBinding(MenuItem.CommandProperty, "RefreshDataCommand");
			ToolbarItems.Add(refreshItem);
			ToolbarItem manageItem = new ToolbarItem { Text = "|     Manage Cards" };
			manageItem.SetBinding(MenuItem.CommandProperty, "ManageCommand");
			ToolbarItems.Add(manageItem);
			ToolbarItem paymentItem = new ToolbarItem { Text = isPhone ? "|     Pay" : "|     Make Payment" };
			paymentItem.SetBinding(MenuItem.CommandProperty, "PaymentCommand");
			ToolbarItems.Add(paymentItem);

			Grid grid = new Grid
			{
				Padding = isPhone ? new Thickness(3, 0) : new Thickness(15, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(isPhone ? 8 : 5, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(isPhone ? 10 : 5, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

			Label pendingLabel = new Label
			{
				Text = "* Payment Pending - May Not Be Reflected in Balance",
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.CenterAndExpand,
			};
			Grid.SetRow(pendingLabel, 0);
			Grid.SetColumn(pendingLabel, 0);
			Grid.SetRowSpan(pendingLabel, isPhone ? 1 : 2);
			Grid.SetColumnSpan(pendingLabel, isPhone ? 2 : 1);
			pendingLabel.SetDynamicResource(Label.TextColorProperty, "colorLabel");
			grid.Children.Add(pendingLabel);

			Label statementBalanceLabel = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				HorizontalTextAlignment = isPhone ? TextAlignment.Start : TextAlignment.End,
			};
			Grid.SetRow(statementBalanceLabel, isPhone ? 1 : 0);
			Grid.SetColumn(statementBalanceLabel, isPhone ? 0 : 1);
			Grid.SetColumnSpan(statementBalanceLabel, 1);
			statementBalanceLabel.SetBinding(Label.TextProperty, "StatementBalance", stringFormat: "Last Statement Balance: {0:C}");
			statementBalanceLabel.SetDynamicResource(Label.TextColorProperty, "colorLabel");
			grid.Children.Add(statementBalanceLabel);

			Label paymentsLabel = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				HorizontalTextAlignment = isPhone ? TextAlignment.Start : TextAlignment.End,
			};
			Grid.SetRow(paymentsLabel, 1);
			Grid.SetColumn(paymentsLabel, 1);
			Grid.SetColumnSpan(paymentsLabel, 1);
			paymentsLabel.SetBinding(Label.TextProperty, "PaymentAmtSinceLastStatement", stringFormat: "Payments Since Last Statement: {0:C}");
			paymentsLabel.SetDynamicResource(Label.TextColorProperty, "colorLabel");
			grid.Children.Add(paymentsLabel);

			BoxView separator = new BoxView
			{
				BackgroundColor = (Color)Application.Current.Resources["colorSeparator"],
			};
			Grid.SetRow(separator, 2);
			Grid.SetColumnSpan(separator, 2);
			grid.Children.Add(separator);

			ODSelectableStackLayout accountRows = new ODSelectableStackLayout();
			accountRows.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty, "ListAccountGridRows");
			accountRows.SetValue(VisualElement.BackgroundColorProperty, Color.White);
			accountRows.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty, false);
			accountRows.SetBinding(ODSelectableStackLayout.SelectedItemProperty, "SelectedItem", BindingMode.TwoWay);
			accountRows.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty, new DataTemplate(CreateAccountRowTemplate));

			ScrollView scrollView = new ScrollView { Content = accountRows };
			Grid.SetRow(scrollView, 3);
			Grid.SetColumnSpan(scrollView, 2);
			grid.Children.Add(scrollView);

			ContentView body = new ContentView
			{
				HorizontalOptions = LayoutOptions.Fill,
				Content = grid,
			};
			SetValue(PageBase.BodyProperty, body);
		}
	}
}
