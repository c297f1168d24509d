/*
 * Builds the payment page in code: toolbar buttons bound to commands, balance labels, and a
 * selectable list bound to ListAccountGridRows.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using PritaVia.Shared.Instance.Common;
using PritaVia.Shared.Database.Common.DataTransfer;
using PritaVia.Base.Interface;
using PritaVia.Shared.Helper;

namespace PritaVia.Shared.Pages.Common
{
	public partial class PatientPaymentPage : PageBase
	{
		/// <summary>
		/// Device.OnIdiom takes the phone value first and the tablet value second, so labels swap
		/// rows and columns between idioms; "colorSeparator" must exist in application resources.
		/// </summary>
		private void InitializeComponent()
		{
			Title = Device.OnIdiom<string>("", "Make Payments and ViewStatements");

			Resources.Add("ToShortDateConverter", new ToShortDateConverter());

			Resources.Add("ToShorterDateConverter", new ToShorterDateConverter());

			Resources.Add("StatementRow", new Xamarin.Forms.ControlTemplate(() =>
			{
				Grid grdRow = new Grid();
				grdRow.Padding = Device.OnIdiom<Thickness>(new Thickness(3), new Thickness(15));

				grdRow.RowDefinitions.Add(new RowDefinition { Height = Device.OnIdiom<GridLength>(GridLength.Auto, GridLength.Auto) });

				grdRow.RowDefinitions.Add(new RowDefinition { Height = Device.OnIdiom<GridLength>(GridLength.Auto, GridLength.Auto) });

				grdRow.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("3") });

				grdRow.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("90*") });

				grdRow.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50*") });

				grdRow.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50*") });

				Label lblStatementNum = new Label { HorizontalTextAlignment = TextAlignment.Start };

				lblStatementNum.SetValue(Grid.RowProperty, Device.OnIdiom(1, 0));

				lblStatementNum.SetValue(Grid.ColumnProperty, Device.OnIdiom(0, 1));

				lblStatementNum.SetValue(Grid.ColumnSpanProperty, 1);

				lblStatementNum.SetBinding(Label.TextProperty, new Binding("StatementBalance", stringFormat: "Last Statement Balance: {0:C}"));

				lblStatementNum.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("Medium"));

				lblStatementNum.SetDynamicResource(Label.TextColorProperty, "colorLabel");

				lblStatementNum.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));

				lblStatementNum.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));

				lblStatementNum.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);

				grdRow.Children.Add(lblStatementNum);

				Label lblDate = new Label { HorizontalTextAlignment = TextAlignment.Start };

				lblDate.SetValue(Grid.RowProperty, Device.OnIdiom(0, 1));

				lblDate.SetValue(Grid.ColumnProperty, Device.OnIdiom(1, 0));

				lblDate.SetValue(Grid.ColumnSpanProperty, 1);

				lblDate.SetBinding(Label.TextProperty, new Binding("PaymentAmtSinceLastStatement", stringFormat: "Payments Since Last Statement: {0:C}"));

				lblDate.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("Medium"));

				lblDate.SetDynamicResource(Label.TextColorProperty, "colorLabel");

				lblDate.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));

				grdRow.Children.Add(lblDate);

				BoxView bvSeparator = new BoxView { BackgroundColor = (Color)Application.Current.Resources["colorSeparator"] };

				bvSeparator.SetValue(Grid.RowProperty, 2);

				bvSeparator.SetValue(Grid.ColumnSpanProperty, 2);

				grdRow.Children.Add(bvSeparator);

				return grdRow;
			}));

			Resources.Add("PaymentRow", new Xamarin.Forms.ControlTemplate(() =>
			{
				ODSelectableStackLayout ssl = new ODSelectableStackLayout();

				ssl.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty, new Binding("ListAccountGridRows"));

				ssl.SetValue(VisualElement.BackgroundColorProperty, Color.White);

				ssl.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty, false);

				ssl.SetBinding(ODSelectableStackLayout.SelectedItemProperty, new Binding("SelectedItem", BindingMode.TwoWay));

				ssl.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty, new DataTemplate(() =>
				{
					Grid grdRow = new Grid();
					grdRow.Padding = Device.OnIdiom<Thickness>(new Thickness(3), new Thickness(15));

					grdRow.RowDefinitions.Add(new RowDefinition { Height = Device.OnIdiom<GridLength>(GridLength.Auto, GridLength.Auto) });

					grdRow.RowDefinitions.Add(new RowDefinition { Height = Device.OnIdiom<GridLength>(GridLength.Auto, GridLength.Auto) });

					grdRow.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("3") });

					grdRow.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("90*") });

					grdRow.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50*") });

					grdRow.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50*") });

					Label lblStatementNum = new Label { HorizontalTextAlignment = Device.OnIdiom(TextAlignment.Start, TextAlignment.Start) };

					lblStatementNum.SetValue(Grid.RowProperty, Device.OnIdiom(1, 0));

					lblStatementNum.SetValue(Grid.ColumnProperty, Device.OnIdiom(0, 1));

					lblStatementNum.SetValue(Grid.ColumnSpanProperty, 1);

					lblStatementNum.SetBinding(Label.TextProperty, new Binding("StatementBalance", stringFormat: "Last Statement Balance: {0:C}"));

					lblStatementNum.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("Medium"));

					lblStatementNum.SetDynamicResource(Label.TextColorProperty, "colorLabel");

					lblStatementNum.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));

					lblStatementNum.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);

					grdRow.Children.Add(lblStatementNum);

					Label lblDate = new Label { HorizontalTextAlignment = Device.OnIdiom(TextAlignment.Start, TextAlignment.Start) };

					lblDate.SetValue(Grid.RowProperty, Device.OnIdiom(0, 1));

					lblDate.SetValue(Grid.ColumnProperty, Device.OnIdiom(1, 0));

					lblDate.SetValue(Grid.ColumnSpanProperty, 1);

					lblDate.SetBinding(Label.TextProperty, new Binding("PaymentAmtSinceLastStatement", stringFormat: "Payments Since Last Statement: {0:C}"));

					lblDate.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("Medium"));

					lblDate.SetDynamicResource(Label.TextColorProperty, "colorLabel");

					grdRow.Children.Add(lblDate);

					BoxView bvSeparator = new BoxView { BackgroundColor = (Color)Application.Current.Resources["colorSeparator"] };

					bvSeparator.SetValue(Grid.RowProperty, 2);

					bvSeparator.SetValue(Grid.ColumnSpanProperty, 2);

					grdRow.Children.Add(bvSeparator);

					return grdRow;
				}));

				ScrollView svContent = new ScrollView();

				svContent.SetValue(Grid.RowProperty, 3);

				svContent.SetValue(Grid.ColumnSpanProperty, 2);

				svContent.Content = ssl;

				Grid grdMainContent = new Grid();

				grdMainContent.Padding = Device.OnIdiom(new Thickness(3, 0, 3, 0), new Thickness(15, 0));

				grdMainContent.RowDefinitions.Add(new RowDefinition { Height = Device.OnIdiom(new GridLength(8, GridUnitType.Star), new GridLength(5, GridUnitType.Star)) });

				grdMainContent.RowDefinitions.Add(new RowDefinition { Height = Device.OnIdiom(new GridLength(10, GridUnitType.Star), new GridLength(5, GridUnitType.Star)) });


				grdMainContent.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("3") });

				grdMainContent.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("90*") });

				grdMainContent.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50*") });

				grdMainContent.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50*") });

				Label lblDeclined = new Label { Text = "* Payment Pending - May Not Be Reflected in Balance" };

				lblDeclined.SetValue(Grid.RowProperty, 0);

				lblDeclined.SetValue(Grid.ColumnProperty, 0);

				lblDeclined.SetValue(Grid.RowSpanProperty, Device.OnIdiom(1, 2));

				lblDeclined.SetValue(Grid.ColumnSpanProperty, Device.OnIdiom(2, 1));

				lblDeclined.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("Medium"));

				lblDeclined.SetDynamicResource(Label.TextColorProperty, "colorLabel");

				lblDeclined.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));

				lblDeclined.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));

				lblDeclined.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);

				grdMainContent.Children.Add(lblDeclined);

				Label lblRowBalance = new Label { HorizontalTextAlignment = Device.OnIdiom(TextAlignment.Start, TextAlignment.End) };

				lblRowBalance.SetValue(Grid.RowProperty, Device.OnIdiom(0, 1));

				lblRowBalance.SetValue(Grid.ColumnProperty, Device.OnIdiom(1, 0));

				lblRowBalance.SetValue(Grid.ColumnSpanProperty, 1);

				lblRowBalance.SetBinding(Label.TextProperty, new Binding("StatementBalance", stringFormat: "Last Statement Balance: {0:C}"));

				lblRowBalance.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("Medium"));

				lblRowBalance.SetDynamicResource(Label.TextColorProperty, "colorLabel");

				lblRowBalance.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));

				grdMainContent.Children.Add(lblRowBalance);

				Label lblRowPayments = new Label { HorizontalTextAlignment = Device.OnIdiom(TextAlignment.End, TextAlignment.Start) };

				lblRowPayments.SetValue(Grid.RowProperty, Device.OnIdiom(1, 0));

				lblRowPayments.SetValue(Grid.ColumnProperty, Device.OnIdiom(0, 1));

				lblRowPayments.SetValue(Grid.ColumnSpanProperty, 1);

				lblRowPayments.SetBinding(Label.TextProperty, new Binding("PaymentAmtSinceLastStatement", stringFormat: "Payments Since Last Statement: {0:C}"));

				lblRowPayments.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("Medium"));

				lblRowPayments.SetDynamicResource(Label.TextColorProperty, "colorLabel");

				lblRowPayments.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));

				grdMainContent.Children.Add(lblRowPayments);

				BoxView bvRowLine = new BoxView { BackgroundColor = (Color)Application.Current.Resources["colorSeparator"] };

				bvRowLine.SetValue(Grid.RowProperty, 2);

				bvRowLine.SetValue(Grid.ColumnSpanProperty, 2);

				grdMainContent.Children.Add(bvRowLine);

				grdMainContent.Children.Add(svContent);

				ContentView cvContent = new ContentView { Content = grdMainContent };

				cvContent.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Fill);

				return cvContent;
			}));

			ToolbarItem tbiRefresh = new ToolbarItem
			{
				Text = "Refresh"
			};

			tbiRefresh.SetBinding(MenuItem.CommandProperty, new Binding("RefreshDataCommand"));

			ToolbarItems.Add(tbiRefresh);

			ToolbarItem tbiManage = new ToolbarItem
			{
				Text = "|     Manage Cards"
			};

			tbiManage.SetBinding(MenuItem.CommandProperty, new Binding("ManageCommand"));

			ToolbarItems.Add(tbiManage);

			ToolbarItem tbiPayment = new ToolbarItem
			{
				Text = Device.OnIdiom("|     Pay", "|     Make Payment")
			};

			tbiPayment.SetBinding(MenuItem.CommandProperty, new Binding("PaymentCommand"));

			ToolbarItems.Add(tbiPayment);

			ContentView stackChart = new ContentView()
			{
				HorizontalOptions = LayoutOptions.Fill
			};

			Grid gridMain = new Grid();

			gridMain.Padding = Device.OnIdiom(
			   new Thickness(3, 0, 3, 0),
			   new Thickness(15, 0));

			gridMain.HorizontalOptions = LayoutOptions.FillAndExpand;

			gridMain.RowDefinitions.Add(new RowDefinition { Height = Device.OnIdiom(new GridLength(8, GridUnitType.Star), new GridLength(5, GridUnitType.Star)) });

			gridMain.RowDefinitions.Add(new RowDefinition { Height = Device.OnIdiom(new GridLength(10, GridUnitType.Star), new GridLength(5, GridUnitType.Star)) });

			gridMain.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("3") });

			gridMain.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("90*") });

			gridMain.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50*") });

			gridMain.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50*") });

			Label lblPending = new Label { Text = "* Payment Pending - May Not Be Reflected in Balance" };

			lblPending.SetValue(Grid.RowProperty, 0);

			lblPending.SetValue(Grid.ColumnProperty, 0);

			lblPending.SetValue(Grid.RowSpanProperty, Device.OnIdiom(1, 2));

			lblPending.SetValue(Grid.ColumnSpanProperty, Device.OnIdiom(2, 1));

			lblPending.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("Medium"));

			lblPending.SetDynamicResource(Label.TextColorProperty, "colorLabel");

			lblPending.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Start"));

			lblPending.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));

			lblPending.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);

			gridMain.Children.Add(lblPending);

			Label lblBalance = new Label { HorizontalTextAlignment = Device.OnIdiom(TextAlignment.Start, TextAlignment.End) };

			lblBalance.SetValue(Grid.RowProperty, Device.OnIdiom(1, 0));

			lblBalance.SetValue(Grid.ColumnProperty, Device.OnIdiom(0, 1));

			lblBalance.SetValue(Grid.ColumnSpanProperty, 1 );

			lblBalance.SetBinding(Label.TextProperty, new Binding("StatementBalance", stringFormat: "Last Statement Balance: {0:C}"));

			lblBalance.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("Medium"));

			lblBalance.SetDynamicResource(Label.TextColorProperty, "colorLabel");

			gridMain.Children.Add(lblBalance);

			Label lblPayments = new Label { HorizontalTextAlignment = Device.OnIdiom(TextAlignment.Start, TextAlignment.End) };

			lblPayments.SetValue(Grid.RowProperty, 1);

			lblPayments.SetValue(Grid.ColumnProperty, 1);

			lblPayments.SetValue(Grid.ColumnSpanProperty, 1 );

			lblPayments.SetBinding(Label.TextProperty, new Binding("PaymentAmtSinceLastStatement", stringFormat: "Payments Since Last Statement: {0:C}"));
			
			lblPayments.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("Medium"));

			lblPayments.SetDynamicResource(Label.TextColorProperty, "colorLabel");

			gridMain.Children.Add(lblPayments);


			BoxView bvLine = new BoxView { BackgroundColor = (Color)Application.Current.Resources["colorSeparator"] };

			bvLine.SetValue(Grid.RowProperty, 2);

			bvLine.SetValue(Grid.ColumnSpanProperty, 2);

			gridMain.Children.Add(bvLine);
	
			ScrollView svRows = new ScrollView();

			svRows.SetValue(Grid.RowProperty, 3);

			svRows.SetValue(Grid.ColumnSpanProperty, 2);

			ODSelectableStackLayout sslRows = new ODSelectableStackLayout();

			sslRows.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty, new Binding("ListAccountGridRows"));

			sslRows.SetValue(VisualElement.BackgroundColorProperty,Color.White);

			sslRows.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty, false);

			sslRows.SetBinding(ODSelectableStackLayout.SelectedItemProperty, new Binding("SelectedItem", BindingMode.TwoWay));

			sslRows.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty, new DataTemplate(() => {
				Grid grdRow = new Grid();
				grdRow.Padding = Device.OnIdiom<Thickness>(new Thickness(3), new Thickness(15));

				grdRow.RowDefinitions.Add(new RowDefinition { Height = Device.OnIdiom<GridLength>(GridLength.Auto, GridLength.Auto) });

				grdRow.RowDefinitions.Add(new RowDefinition { Height = Device.OnIdiom<GridLength>(GridLength.Auto, GridLength.Auto) });

				grdRow.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("3") });

				grdRow.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("90*") });

				grdRow.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50*") });

				grdRow.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50*") });

				Label lblStatementNum = new Label { HorizontalTextAlignment = Device.OnIdiom(TextAlignment.Start, TextAlignment.Start) };

				lblStatementNum.SetValue(Grid.RowProperty, Device.OnIdiom(1, 0));

				lblStatementNum.SetValue(Grid.ColumnProperty, Device.OnIdiom(0, 1));

				lblStatementNum.SetValue(Grid.ColumnSpanProperty, 1);

				lblStatementNum.SetBinding(Label.TextProperty, new Binding("StatementBalance", stringFormat: "Last Statement Balance: {0:C}"));

				lblStatementNum.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("Medium"));

				lblStatementNum.SetDynamicResource(Label.TextColorProperty, "colorLabel");

				lblStatementNum.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));

				lblStatementNum.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);

				grdRow.Children.Add(lblStatementNum);

				Label lblDate = new Label { HorizontalTextAlignment = Device.OnIdiom(TextAlignment.Start, TextAlignment.Start) };

				lblDate.SetValue(Grid.RowProperty, Device.OnIdiom(0, 1));

				lblDate.SetValue(Grid.ColumnProperty, Device.OnIdiom(1, 0));

				lblDate.SetValue(Grid.ColumnSpanProperty, 1);

				lblDate.SetBinding(Label.TextProperty, new Binding("PaymentAmtSinceLastStatement", stringFormat: "Payments Since Last Statement: {0:C}"));

				lblDate.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("Medium"));

				lblDate.SetDynamicResource(Label.TextColorProperty, "colorLabel");

				grdRow.Children.Add(lblDate);

				BoxView bvSeparator = new BoxView { BackgroundColor = (Color)Application.Current.Resources["colorSeparator"] };

				bvSeparator.SetValue(Grid.RowProperty, 2);

				bvSeparator.SetValue(Grid.ColumnSpanProperty, 2);

				grdRow.Children.Add(bvSeparator);

				return grdRow;
			}));

			svRows.Content = sslRows;

			gridMain.Children.Add(svRows);

			stackChart.Content = gridMain;

			Body = stackChart;
	   }
	}
}
