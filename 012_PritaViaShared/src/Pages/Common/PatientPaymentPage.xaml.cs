/*
 * Builds the account page in code, binding balances, account rows and a floating payment button to
 * its binding context.
 */
using PritaVia.Base;
using PritaVia.Base.SharedClasses;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Common
{
	public partial class PatientPaymentPage : PageBase
	{
		public PatientPaymentPage()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			_patientPaymentPage=this;
			ResourceDictionary resources=new ResourceDictionary();
			resources.Add("ToShortDateConverter",new ToShortDateConverter());
			resources.Add("StatementRow",new ControlTemplate(CreateStatementRow));
			resources.Add("PaymentRow",new ControlTemplate(CreatePaymentRow));
			Resources=resources;
			this.SetBinding(TitleProperty,new Binding("ListPaySplits[0].PatGuranator.DisplayFullName",stringFormat:"Account: {0}"));
			//Toolbar
			ToolbarItem toolbarItemRefresh=new ToolbarItem { Text="Refresh" };
			toolbarItemRefresh.SetBinding(MenuItem.CommandProperty,"RefreshDataCommand");
			ToolbarItems.Add(toolbarItemRefresh);
			ToolbarItem toolbarItemManage=new ToolbarItem { Text="Manage" };
			toolbarItemManage.SetBinding(MenuItem.CommandProperty,"ManageCommand");
			ToolbarItems.Add(toolbarItemManage);
			//Floating payment button
			ContentView contentView=new ContentView { HorizontalOptions=LayoutOptions.Fill };
			ODFloatingButtonView floatingButton=new ODFloatingButtonView();
			floatingButton.SetBinding(ODFloatingButtonView.ButtonClickCommandProperty,"PaymentCommand");
			floatingButton.SetValue(ODFloatingButtonView.LocationProperty,ButtonLocation.BottomRight);
			floatingButton.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty,"IsPaymentsAllowed");
			floatingButton.SetValue(ODFloatingButtonView.ButtonSizeProperty,50);
			floatingButton.ButtonImageSource=(ImageSource)new ImageResourceExtension { Source="PritaVia.Base.Resources.ic_payment_black.png" }.ProvideValue(null);
			DataTrigger triggerNotAllowed=new DataTrigger(typeof(ODFloatingButtonView)) {
				Binding=new Binding("IsPaymentsAllowed"),
				Value="false"
			};
			triggerNotAllowed.Setters.Add(new Setter { Property=ODFloatingButtonView.IsButtonVisibleProperty,Value=false });
			floatingButton.Triggers.Add(triggerNotAllowed);
			DataTrigger triggerAllowed=new DataTrigger(typeof(ODFloatingButtonView)) {
				Binding=new Binding("IsPaymentsAllowed"),
				Value="true"
			};
			triggerAllowed.Setters.Add(new Setter { Property=ODFloatingButtonView.IsButtonVisibleProperty,Value=true });
			floatingButton.Triggers.Add(triggerAllowed);
			//Main grid
			Grid grid=new Grid {
				Padding=new Thickness(15),
				HorizontalOptions=LayoutOptions.FillAndExpand
			};
			grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(5,GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(5,GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(3) });
			grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(90,GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(50,GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(50,GridUnitType.Star) });
			Label labelPending=new Label {
				Text="* Payment Pending - May Not Be Reflected in Balance",
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				TextColor=(Color)Application.Current.Resources["colorLabelDark"],
				HorizontalTextAlignment=TextAlignment.Start,
				VerticalTextAlignment=TextAlignment.Center,
				VerticalOptions=LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(labelPending,0);
			Grid.SetColumn(labelPending,0);
			Grid.SetRowSpan(labelPending,2);
			grid.Children.Add(labelPending);
			Label labelStatementBalance=new Label {
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				TextColor=(Color)Application.Current.Resources["colorLabelDark"],
				HorizontalTextAlignment=TextAlignment.End
			};
			labelStatementBalance.SetBinding(Label.TextProperty,new Binding("StatementBalance",stringFormat:"Last Statement Balance: {0:C}"));
			Grid.SetRow(labelStatementBalance,0);
			Grid.SetColumn(labelStatementBalance,1);
			grid.Children.Add(labelStatementBalance);
			Label labelPaymentsSinceStatement=new Label {
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				TextColor=(Color)Application.Current.Resources["colorLabelDark"],
				HorizontalTextAlignment=TextAlignment.End
			};
			labelPaymentsSinceStatement.SetBinding(Label.TextProperty,new Binding("PaymentAmtSinceLastStatement",stringFormat:"Payments Since Last Statement: {0:C}"));
			Grid.SetRow(labelPaymentsSinceStatement,1);
			Grid.SetColumn(labelPaymentsSinceStatement,1);
			grid.Children.Add(labelPaymentsSinceStatement);
			BoxView boxViewSeparator=new BoxView {
				BackgroundColor=(Color)Application.Current.Resources["colorSeparator"]
			};
			Grid.SetRow(boxViewSeparator,2);
			Grid.SetColumnSpan(boxViewSeparator,2);
			grid.Children.Add(boxViewSeparator);
			//Account rows
			ScrollView scrollView=new ScrollView();
			Grid.SetRow(scrollView,3);
			Grid.SetColumnSpan(scrollView,2);
			ODSelectableStackLayout stackLayoutRows=new ODSelectableStackLayout();
			stackLayoutRows.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty,"ListAccountGridRows");
			stackLayoutRows.SetValue(VisualElement.BackgroundColorProperty,Color.White);
			stackLayoutRows.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty,false);
			stackLayoutRows.SetBinding(ODSelectableStackLayout.SelectedItemProperty,"SelectedItem",BindingMode.TwoWay);
			stackLayoutRows.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty,new DataTemplate(CreateAccountGridRow));
			scrollView.Content=stackLayoutRows;
			grid.Children.Add(scrollView);
			floatingButton.SetValue(ODFloatingButtonView.ViewBehindProperty,grid);
			contentView.Content=floatingButton;
			Content=contentView;
		}
	}
}
