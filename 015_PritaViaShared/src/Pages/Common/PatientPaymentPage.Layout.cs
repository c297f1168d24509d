/*
 * Builds the payment page in code: toolbar items bound to refresh, card-management and payment
 * commands, and a grid with a pending-payment notice, balance labels and a scrolling, selectable
 * list of account rows, laid out differently on phones.
 */
using WeldaNex;
using PritaVia.Base;
using Xamarin.Forms;
using PritaVia.Shared.Service;

namespace PritaVia.Shared.Pages.Common {
	public partial class PatientPaymentPage : PageBase {

		public PatientPaymentPage() {
			InitializeComponent();

			Resources.Add("ToShortDateConverter",new ToShortDateConverter());
			Resources.Add("ToShorterDateConverter",new ToShorterDateConverter());
			// The row templates build their views through the two factory methods below.
			Resources.Add("StatementRow",new ControlTemplate(StatementRowCBS));
			Resources.Add("PaymentRow",new ControlTemplate(PaymentRowCBS));
		}

		/// <summary>
		/// On phones, the pending notice spans both columns of row 0. Otherwise it spans rows 0 and
		/// 1 in column 0, with the balance labels in column 1.
		/// </summary>
		private void InitializeComponent() {
			bool isPhone=(Device.Idiom==TargetIdiom.Phone);
			Title=isPhone ? "" : "Make Payments and ViewStatements";
			//Toolbar
			ToolbarItem toolbarItemRefresh=new ToolbarItem();
			toolbarItemRefresh.Text="Refresh";
			toolbarItemRefresh.SetBinding(MenuItem.CommandProperty,"RefreshDataCommand");
			ToolbarItems.Add(toolbarItemRefresh);
			ToolbarItem toolbarItemManage=new ToolbarItem();
			toolbarItemManage.Text="|     Manage Cards";
			toolbarItemManage.SetBinding(MenuItem.CommandProperty,"ManageCommand");
			ToolbarItems.Add(toolbarItemManage);
			ToolbarItem toolbarItemPayment=new ToolbarItem();
			toolbarItemPayment.Text=isPhone ? "|     Pay" : "|     Make Payment";
			toolbarItemPayment.SetBinding(MenuItem.CommandProperty,"PaymentCommand");
			ToolbarItems.Add(toolbarItemPayment);
			//Body
			ContentView contentView=new ContentView();
			contentView.HorizontalOptions=LayoutOptions.Fill;
			Grid grid=new Grid();
			grid.Padding=isPhone ? new Thickness(3,0) : new Thickness(15,0);
			grid.HorizontalOptions=LayoutOptions.FillAndExpand;
			grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(isPhone ? 8 : 5,GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(isPhone ? 10 : 5,GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(3) });
			grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(90,GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(50,GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(50,GridUnitType.Star) });
			double fontSizeMedium=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
			//Pending payment notice
			Label labelPending=new Label();
			Grid.SetRow(labelPending,0);
			Grid.SetColumn(labelPending,0);
			Grid.SetRowSpan(labelPending,isPhone ? 1 : 2);
			Grid.SetColumnSpan(labelPending,isPhone ? 2 : 1);
			labelPending.Text="* Payment Pending - May Not Be Reflected in Balance";
			labelPending.FontSize=fontSizeMedium;
			labelPending.SetDynamicResource(Label.TextColorProperty,"colorLabelDark");
			labelPending.HorizontalTextAlignment=TextAlignment.Start;
			labelPending.VerticalTextAlignment=TextAlignment.Center;
			labelPending.VerticalOptions=LayoutOptions.CenterAndExpand;
			grid.Children.Add(labelPending);
			//Statement balance
			Label labelStatementBalance=new Label();
			Grid.SetRow(labelStatementBalance,isPhone ? 1 : 0);
			Grid.SetColumn(labelStatementBalance,isPhone ? 0 : 1);
			Grid.SetColumnSpan(labelStatementBalance,1);
			labelStatementBalance.SetBinding(Label.TextProperty,new Binding("StatementBalance",stringFormat:"Last Statement Balance: {0:C}"));
			labelStatementBalance.FontSize=fontSizeMedium;
			labelStatementBalance.SetDynamicResource(Label.TextColorProperty,"colorLabelDark");
			labelStatementBalance.HorizontalTextAlignment=isPhone ? TextAlignment.Start : TextAlignment.End;
			grid.Children.Add(labelStatementBalance);
			//Payments since last statement
			Label labelPaymentsSince=new Label();
			Grid.SetRow(labelPaymentsSince,1);
			Grid.SetColumn(labelPaymentsSince,1);
			Grid.SetColumnSpan(labelPaymentsSince,1);
			labelPaymentsSince.SetBinding(Label.TextProperty,new Binding("PaymentAmtSinceLastStatement",stringFormat:"Payments Since Last Statement: {0:C}"));
			labelPaymentsSince.FontSize=fontSizeMedium;
			labelPaymentsSince.SetDynamicResource(Label.TextColorProperty,"colorLabelDark");
			labelPaymentsSince.HorizontalTextAlignment=isPhone ? TextAlignment.Start : TextAlignment.End;
			grid.Children.Add(labelPaymentsSince);
			//Separator
			BoxView boxViewSeparator=new BoxView();
			boxViewSeparator.BackgroundColor=(Color)Application.Current.Resources["colorSeparator"];
			Grid.SetRow(boxViewSeparator,2);
			Grid.SetColumnSpan(boxViewSeparator,2);
			grid.Children.Add(boxViewSeparator);
			//Account rows
			ScrollView scrollView=new ScrollView();
			Grid.SetRow(scrollView,3);
			Grid.SetColumnSpan(scrollView,2);
			ODSelectableStackLayout selectableStackLayout=new ODSelectableStackLayout();
			selectableStackLayout.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty,"ListAccountGridRows");
			selectableStackLayout.SetValue(VisualElement.BackgroundColorProperty,Color.White);
			selectableStackLayout.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty,false);
			selectableStackLayout.SetBinding(ODSelectableStackLayout.SelectedItemProperty,"SelectedItem",BindingMode.TwoWay);
			selectableStackLayout.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty,new DataTemplate(AccountRowCBS));
			scrollView.Content=selectableStackLayout;
			grid.Children.Add(scrollView);
			contentView.Content=grid;
			SetValue(PageBase.BodyProperty,contentView);
		}

		#region DataTemplates
		public View StatementRowCBS() {
			return new ODStatementRow(new CustomTableViewCellEventArgs("Statement_Row", null, this));
		}

		public View PaymentRowCBS() {
			return new ODPaymentRow(new CustomTableViewCellEventArgs("Payment_Row", null, this));
		}
		#endregion DataTemplates

	}

}
