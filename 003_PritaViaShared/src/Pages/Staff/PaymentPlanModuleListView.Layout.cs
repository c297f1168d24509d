/*
 * Builds the payment plan list screen in code: a header row with a show-closed toggle and a
 * new-plan button sits above a single-selection list that takes the remaining height.
 */
using RenneRen;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using WeldaNex;
using WeldaNex.MiddleTierClientProxy;
using WeldaNex.PritaVia;
using RenneRen.Base;
using PritaVia.Shared.Base;
using static PritaVia.Shared.Values;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanModuleListView : ContentViewBase {
		/// <summary>
		/// Set to this view so each row can reach its BindingContext for the delete command.
		/// </summary>
		private ContentViewBase _paymentPlanList;
		/// <summary>
		/// Each row's selected state binds to this list's SelectedItem.
		/// </summary>
		private ODListView ListView;

		/// <summary>
		/// Bindings resolve against this view's BindingContext by name, and selecting a row runs
		/// SignPaymentPlan_Command.
		/// </summary>
		private void InitializeComponent() {
			_paymentPlanList=this;
			Label labelShowClosed=new Label {
				Text="Show Closed",
				VerticalOptions=LayoutOptions.Center
			};
			TapGestureRecognizer tapShowClosed=new TapGestureRecognizer();
			tapShowClosed.SetBinding(TapGestureRecognizer.CommandProperty,new Binding(nameof(PaymentPlanModuleListVM.ShowClosedToggle_Command)));
			labelShowClosed.GestureRecognizers.Add(tapShowClosed);
			Switch switchShowClosed=new Switch {
				VerticalOptions=LayoutOptions.Center
			};
			switchShowClosed.SetBinding(Switch.IsToggledProperty,new Binding(nameof(PaymentPlanModuleListVM.ShowClosed),BindingMode.TwoWay));
			Button buttonNewPaymentPlan=new Button {
				Text="New Payment Plan",
				HorizontalOptions=LayoutOptions.EndAndExpand
			};
			buttonNewPaymentPlan.SetBinding(Button.CommandProperty,new Binding(nameof(PaymentPlanModuleListVM.NewPaymentPlan_Command)));
			StackLayout stackHeader=new StackLayout {
				Orientation=StackOrientation.Horizontal,
				Children={ labelShowClosed,switchShowClosed,buttonNewPaymentPlan }
			};
			ListView=new ODListView {
				SelectionMode=ListViewSelectionMode.Single,
				ItemTemplate=CreatePaymentPlanTemplate()
			};
			ListView.SetBinding(ODListView.ItemsSourceProperty,new Binding(nameof(PaymentPlanModuleListVM.ListItems)));
			ListView.SetBinding(ODListView.SelectedItemProperty,new Binding(nameof(PaymentPlanModuleListVM.SelectedItem),BindingMode.TwoWay));
			ListView.SetBinding(ODListView.ItemSelectedCommandProperty,new Binding(nameof(PaymentPlanModuleListVM.SignPaymentPlan_Command)));
			Grid grid=new Grid {
				RowDefinitions={
					new RowDefinition { Height=GridLength.Auto },
					new RowDefinition { Height=GridLength.Star }
				}
			};
			grid.Children.Add(stackHeader,0,0);
			grid.Children.Add(ListView,0,1);
			Content=grid;
		}
	}
}
