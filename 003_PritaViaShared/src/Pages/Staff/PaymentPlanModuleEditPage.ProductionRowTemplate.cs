/*
 * Builds the row template for the payment plan module's production entries: an eight-column grid
 * of equal widths, each cell a vertically centered label bound to one entry property by name.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Staff {
	public partial class PaymentPlanModuleEditPage : PageBase {

		///<summary>Row layout for one production entry of the payment plan module.</summary>
		private DataTemplate CreateProductionEntryTemplate() {
			// The factory runs each time the template creates a row, so every row gets its own
			// grid and labels.
			return new DataTemplate(() => {
				Grid row=new Grid();
				// Eight equal star columns, one per bound field; adding a field means raising this
				// count and using the next column index.
				for(int i=0;i<8;i++) {
					row.ColumnDefinitions.Add(new ColumnDefinition {Width=GridLength.Star});
				}
				//Description
				row.Children.Add(ProductionEntryLabel(nameof(PayPlanProductionEntryX.Description)),0,0);
				//Status
				row.Children.Add(ProductionEntryLabel(nameof(PayPlanProductionEntryX.ProductionStatus)),1,0);
				//Credit Date
				row.Children.Add(ProductionEntryLabel(nameof(PayPlanProductionEntryX.CreditDate)),2,0);
				//Service Date
				row.Children.Add(ProductionEntryLabel(nameof(PayPlanProductionEntryX.ProductionDate)),3,0);
				//Clinic
				row.Children.Add(ProductionEntryLabel(nameof(PayPlanProductionEntryX.ClinicDescription)),4,0);
				//Original Amount
				row.Children.Add(ProductionEntryLabel(nameof(PayPlanProductionEntryX.AmountOriginal)),5,0);
				//Override Amount
				row.Children.Add(ProductionEntryLabel(nameof(PayPlanProductionEntryX.AmountOverride)),6,0);
				//Remaining Balance
				row.Children.Add(ProductionEntryLabel(nameof(PayPlanProductionEntryX.AmountRemaining)),7,0);
				return row;
			});
		}

		private static Label ProductionEntryLabel(string path) {
			Label label=new Label {
				VerticalTextAlignment=TextAlignment.Center
			};
			// The path is resolved at runtime against the label's BindingContext, which it takes
			// from the row; nameof keeps the path matching the entry property names.
			label.SetBinding(Label.TextProperty,path);
			return label;
		}
	}

}
