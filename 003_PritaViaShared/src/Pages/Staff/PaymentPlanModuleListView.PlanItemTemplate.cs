/*
 * Builds the item template for a list of payment plans: each row is a cell with a vertical stack
 * of labels and a checkbox, each bound by property name to the plan object set as the row's
 * binding context.
 */
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
	public partial class PaymentPlanModuleListView : PritaVia.Base.ContentViewBase {

		///<summary>Builds the item template that shows one payment plan.</summary>
		private static DataTemplate CreatePaymentPlanTemplate() {
			// The factory runs once for each cell created, so every row gets its own set of
			// controls.
			return new DataTemplate(() => {
				Label labelHeading=new Label();
				labelHeading.SetBinding(Label.TextProperty,nameof(PaymentPlanX.Heading));
				CheckBox checkBoxIsSigned=new CheckBox();
				// Disabled so the checkbox only shows the signed state and can't be toggled.
				checkBoxIsSigned.IsEnabled=false;
				checkBoxIsSigned.SetBinding(CheckBox.IsCheckedProperty,nameof(PaymentPlanX.IsSigned),BindingMode.OneWay);
				Label labelTotalPrincipal=new Label();
				labelTotalPrincipal.SetBinding(Label.TextProperty,nameof(PaymentPlanX.TotalPrincipal));
				Label labelTotalPaid=new Label();
				labelTotalPaid.SetBinding(Label.TextProperty,nameof(PaymentPlanX.TotalPaid));
				Label labelBalance=new Label();
				labelBalance.SetBinding(Label.TextProperty,nameof(PaymentPlanX.Balance));
				Label labelDue=new Label();
				labelDue.SetBinding(Label.TextProperty,nameof(PaymentPlanX.Due));
				// Children appear top to bottom in the order they are added below.
				StackLayout stackLayout=new StackLayout();
				stackLayout.Children.Add(labelHeading);
				stackLayout.Children.Add(checkBoxIsSigned);
				stackLayout.Children.Add(labelTotalPrincipal);
				stackLayout.Children.Add(labelTotalPaid);
				stackLayout.Children.Add(labelBalance);
				stackLayout.Children.Add(labelDue);
				return new ViewCell { View=stackLayout };
			});
		}
	}
}
