/*
 * Lays out a payment plan summary in code: plan fields bind under SelectedItem, while the charge
 * list, upcoming charge and three command buttons bind to the view's own context, all inside a
 * scroll view.
 */
using PritaVia.Base;
using RenneRen;
using Rg.Plugins.Popup.Pages;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
	public partial class PaymentPlanModuleSummaryView : ContentViewBase
	{
		///<summary>Builds the summary layout. The binding context is a PaymentPlanModuleSummaryVM.</summary>
		private void InitializeComponent()
		{
			Button buttonEdit=new Button { Text="Edit" };
			buttonEdit.SetBinding(Button.CommandProperty,"MoreOptionsEdit_Command");
			StackLayout stackPlan=new StackLayout();
			stackPlan.SetBinding(BindableObject.BindingContextProperty,"SelectedItem");
			AddRow(stackPlan,"Date","PayPlanDate","{0:d}");
			AddRow(stackPlan,"Start Date","DatePayPlanStart","{0:d}");
			AddRow(stackPlan,"Frequency","PayPlanFrequencyString",null);
			AddRow(stackPlan,"Charges Remaining","ChargesRemaining",null);
			AddRow(stackPlan,"Total Principal","TotalPrincipal","{0:c}");
			AddRow(stackPlan,"Down Payment","DownPayment","{0:c}");
			AddRow(stackPlan,"APR","APRString",null);
			AddRow(stackPlan,"Payment Amount","PayAmt","{0:c}");
			CollectionView collectionChargesDue=new CollectionView();
			collectionChargesDue.SetBinding(ItemsView.ItemsSourceProperty,"ListPayPlanChargesDue");
			StackLayout stackUpcoming=new StackLayout();
			AddRow(stackUpcoming,"Charge Date","PayPlanChargeUpcoming.ChargeDate","{0:d}");
			AddRow(stackUpcoming,"Principal","PayPlanChargeUpcoming.Principal","{0:c}");
			AddRow(stackUpcoming,"Interest","PayPlanChargeUpcoming.Interest","{0:c}");
			Label labelDue=new Label();
			labelDue.SetBinding(Label.TextProperty,"PayPlanChargeUpcoming.DueDisplayString");
			stackUpcoming.Children.Add(labelDue);
			Button buttonPreview=new Button { Text="Preview" };
			buttonPreview.SetBinding(Button.CommandProperty,"MoreOptionsPreview_Command");
			Button buttonCloseOut=new Button { Text="Close Out" };
			buttonCloseOut.SetBinding(Button.CommandProperty,"MoreOptionsCloseOut_Command");
			StackLayout stackMain=new StackLayout();
			stackMain.Children.Add(buttonEdit);
			stackMain.Children.Add(stackPlan);
			stackMain.Children.Add(collectionChargesDue);
			stackMain.Children.Add(stackUpcoming);
			stackMain.Children.Add(buttonPreview);
			stackMain.Children.Add(buttonCloseOut);
			Content=new ScrollView { Content=stackMain };
		}

		private static void AddRow(StackLayout stack,string caption,string path,string stringFormat)
		{
			Label labelValue=new Label();
			// A null stringFormat shows the value unformatted; "{0:c}" shows an amount as currency
			// in the current culture.
			labelValue.SetBinding(Label.TextProperty,new Binding(path,stringFormat:stringFormat));
			StackLayout stackRow=new StackLayout { Orientation=StackOrientation.Horizontal };
			stackRow.Children.Add(new Label { Text=caption });
			stackRow.Children.Add(labelValue);
			stack.Children.Add(stackRow);
		}
	}
}
