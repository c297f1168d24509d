/*
 * Builds the payment page in code, with command toolbar items, bound balance labels and a
 * selectable list of account rows.
 */
using PritaVia.Base;
using Rg.Plugins.Popup.Extensions;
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

		/// <summary>
		/// On phones the title is blank, the payment button is shorter and the labels stack in one
		/// column.
		/// </summary>
		private void InitializeComponent()
		{
			bool isPhone = Device.Idiom == TargetIdiom.Phone;
			double fontSizeMedium = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
			_patientPaymentPage = this;
			Title = isPhone ? "" : "Make Payments and ViewStatements";
			Resources.Add("ToShortDateConverter", new ToShortDateConverter());
			Resources.Add("ToShorterDateConverter", new ToShorterDateConverter());
			Resources.Add("StatementRow", new ControlTemplate(CreateStatementRow));
			Resources.Add("PaymentRow", new ControlTemplate(CreatePaymentRow));
			//Toolbar
			ToolbarItem toolbarRefresh = new ToolbarItem();
			toolbarRefresh.Text = "Refresh";
			toolbarRefresh.SetBinding(MenuItem.CommandProperty, new Binding("RefreshDataCommand"));
			ToolbarItems.Add(toolbarRefresh);
			ToolbarItem toolbarManage = new ToolbarItem();
			toolbarManage.Text = "|     Manage Cards";
			toolbarManage.SetBinding(MenuItem.CommandProperty, new Binding("ManageCommand"));
			ToolbarItems.Add(toolbarManage);
			ToolbarItem toolbarPayment = new ToolbarItem();
			toolbarPayment.Text = isPhone ? "|     Pay" : "|     Make Payment";
			toolbarPayment.SetBinding(MenuItem.CommandProperty, new Binding("PaymentCommand"));
			ToolbarItems.Add(toolbarPayment);
			//Body
			ContentView contentView = new ContentView();
			contentView.HorizontalOptions = LayoutOptions.Fill;
			Grid grid = new Grid();
			grid.Padding = isPhone ? new Thickness(3, 0) : new Thickness(15, 0);
			grid.HorizontalOptions = LayoutOptions.FillAndExpand;
			grid.RowDefinitions.Add(new RowDefinition { Height = isPhone ? new GridLength(8, GridUnitType.Star) : new GridLength(5, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = isPhone ? new GridLength(10, GridUnitType.Star) : new GridLength(5, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
			//Pending payment notice
			Label labelPending = new Label();
			Grid.SetRow(labelPending, 0);
			Grid.SetColumn(labelPending, 0);
			Grid.SetRowSpan(labelPending, isPhone ? 1 : 2);
			Grid.SetColumnSpan(labelPending, isPhone ? 2 : 1);
			labelPending.Text = "* Payment Pending - May Not Be Reflected in Balance";
			labelPending.FontSize = fontSizeMedium;
			labelPending.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
			labelPending.HorizontalTextAlignment = TextAlignment.Start;
			labelPending.VerticalTextAlignment = TextAlignment.Center;
			labelPending.VerticalOptions = LayoutOptions.CenterAndExpand;
			grid.Children.Add(labelPending);
			//Statement balance
			Label labelStatementBalance = new Label();
			Grid.SetRow(labelStatementBalance, isPhone ? 1 : 0);
			Grid.SetColumn(labelStatementBalance, isPhone ? 0 : 1);
			Grid.SetColumnSpan(labelStatementBalance, 1);
			labelStatementBalance.SetBinding(Label.TextProperty, new Binding("StatementBalance", stringFormat: "Last Statement Balance: {0:C}"));
			labelStatementBalance.FontSize = fontSizeMedium;
			labelStatementBalance.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
			labelStatementBalance.HorizontalTextAlignment = isPhone ? TextAlignment.Start : TextAlignment.End;
			grid.Children.Add(labelStatementBalance);
			//Payments since last statement
			Label labelPaymentsSince = new Label();
			Grid.SetRow(labelPaymentsSince, 1);
			Grid.SetColumn(labelPaymentsSince, 1);
			Grid.SetColumnSpan(labelPaymentsSince, 1);
			labelPaymentsSince.SetBinding(Label.TextProperty, new Binding("PaymentAmtSinceLastStatement", stringFormat: "Payments Since Last Statement: {0:C}"));
			labelPaymentsSince.FontSize = fontSizeMedium;
			labelPaymentsSince.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
			labelPaymentsSince.HorizontalTextAlignment = isPhone ? TextAlignment.Start : TextAlignment.End;
			grid.Children.Add(labelPaymentsSince);
			//Separator
			BoxView boxSeparator = new BoxView();
			boxSeparator.BackgroundColor = (Color)Application.Current.Resources["colorSeparator"];
			Grid.SetRow(boxSeparator, 2);
			Grid.SetColumnSpan(boxSeparator, 2);
			grid.Children.Add(boxSeparator);
			//Account rows
			ScrollView scrollView = new ScrollView();
			Grid.SetRow(scrollView, 3);
			Grid.SetColumnSpan(scrollView, 2);
			ODSelectableStackLayout stackLayoutRows = new ODSelectableStackLayout();
			stackLayoutRows.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty, new Binding("ListAccountGridRows"));
			stackLayoutRows.BackgroundColor = Color.White;
			stackLayoutRows.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty, false);
			stackLayoutRows.SetBinding(ODSelectableStackLayout.SelectedItemProperty, new Binding("SelectedItem", BindingMode.TwoWay));
			stackLayoutRows.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty, new DataTemplate(CreateAccountGridRow));
			scrollView.Content = stackLayoutRows;
			grid.Children.Add(scrollView);
			contentView.Content = grid;
			SetValue(PageBase.BodyProperty, contentView);
		}
	}
}
