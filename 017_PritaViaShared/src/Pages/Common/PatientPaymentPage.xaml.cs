/*
 * Builds the payment page in code: a bound balance header laid out per device idiom, toolbar
 * commands, and a selectable account-row list.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		public PatientPaymentPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns the phone value on phones and the other value on every other idiom.
		/// </summary>
		private static T ByIdiom<T>(T phone, T other)
		{
			return Device.Idiom == TargetIdiom.Phone ? phone : other;
		}

		private void InitializeComponent()
		{
			_patientPaymentPage = this;
			Title = ByIdiom("", "Make Payments and ViewStatements");
			Resources.Add("ToShortDateConverter", new ToShortDateConverter());
			Resources.Add("ToShorterDateConverter", new ToShorterDateConverter());
			Resources.Add("StatementRow", new ControlTemplate(CreateStatementRow));
			Resources.Add("PaymentRow", new ControlTemplate(CreatePaymentRow));

			ToolbarItem refreshItem = new ToolbarItem { Text = "Refresh" };
			refreshItem.SetBinding(MenuItem.CommandProperty, "RefreshDataCommand");
			ToolbarItems.Add(refreshItem);
			ToolbarItem manageItem = new ToolbarItem { Text = "|     Manage Cards" };
			manageItem.SetBinding(MenuItem.CommandProperty, "ManageCommand");
			ToolbarItems.Add(manageItem);
			ToolbarItem paymentItem = new ToolbarItem { Text = ByIdiom("|     Pay", "|     Make Payment") };
			paymentItem.SetBinding(MenuItem.CommandProperty, "PaymentCommand");
			ToolbarItems.Add(paymentItem);

			ContentView body = new ContentView { HorizontalOptions = LayoutOptions.Fill };
			Grid grid = new Grid
			{
				Padding = ByIdiom(new Thickness(3, 0), new Thickness(15, 0)),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			grid.RowDefinitions.Add(new RowDefinition { Height = ByIdiom(new GridLength(8, GridUnitType.Star), new GridLength(5, GridUnitType.Star)) });
			grid.RowDefinitions.Add(new RowDefinition { Height = ByIdiom(new GridLength(10, GridUnitType.Star), new GridLength(5, GridUnitType.Star)) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

			Label labelPending = new Label
			{
				Text = "* Payment Pending - May Not Be Reflected in Balance",
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(labelPending, 0);
			Grid.SetColumn(labelPending, 0);
			Grid.SetRowSpan(labelPending, ByIdiom(1, 2));
			Grid.SetColumnSpan(labelPending, ByIdiom(2, 1));
			labelPending.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
			grid.Children.Add(labelPending);

			Label labelStatementBalance = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				HorizontalTextAlignment = ByIdiom(TextAlignment.Start, TextAlignment.End)
			};
			Grid.SetRow(labelStatementBalance, ByIdiom(1, 0));
			Grid.SetColumn(labelStatementBalance, ByIdiom(0, 1));
			Grid.SetColumnSpan(labelStatementBalance, 1);
			labelStatementBalance.SetBinding(Label.TextProperty, new Binding("StatementBalance", stringFormat: "Last Statement Balance: {0:C}"));
			labelStatementBalance.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
			grid.Children.Add(labelStatementBalance);

			Label labelPaymentsSince = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				HorizontalTextAlignment = ByIdiom(TextAlignment.Start, TextAlignment.End)
			};
			Grid.SetRow(labelPaymentsSince, 1);
			Grid.SetColumn(labelPaymentsSince, 1);
			Grid.SetColumnSpan(labelPaymentsSince, 1);
			labelPaymentsSince.SetBinding(Label.TextProperty, new Binding("PaymentAmtSinceLastStatement", stringFormat: "Payments Since Last Statement: {0:C}"));
			labelPaymentsSince.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
			grid.Children.Add(labelPaymentsSince);

			BoxView separator = new BoxView { BackgroundColor = (Color)Application.Current.Resources["colorSeparator"] };
			Grid.SetRow(separator, 2);
			Grid.SetColumnSpan(separator, 2);
			grid.Children.Add(separator);

			ScrollView scrollView = new ScrollView();
			Grid.SetRow(scrollView, 3);
			Grid.SetColumnSpan(scrollView, 2);
			ODSelectableStackLayout stackRows = new ODSelectableStackLayout();
			stackRows.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty, "ListAccountGridRows");
			stackRows.SetValue(VisualElement.BackgroundColorProperty, Color.White);
			stackRows.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty, false);
			stackRows.SetBinding(ODSelectableStackLayout.SelectedItemProperty, "SelectedItem", BindingMode.TwoWay);
			stackRows.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty, new DataTemplate(CreateAccountGridRow));
			scrollView.Content = stackRows;
			grid.Children.Add(scrollView);

			body.Content = grid;
			SetValue(PageBase.BodyProperty, body);
		}
	}
}
