/*
 * Builds the schedule page in code: currency totals, the historic toggle, the notes and summary
 * buttons, and six equal-width column headers over the charge list.
 */
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Staff {
	///<summary>The layout of the payment plan schedule, which no copy holds (the constructor calls InitializeComponent, the piece
	///PaymentPlanModuleSchedulePage.ChargeRowTemplate.cs builds the rows): the plan's totals from PaymentPlanModuleScheduleVM, the Show
	///Historic toggle, the notes and summary buttons, then one row per charge under the column headers.</summary>
	public partial class PaymentPlanModuleSchedulePage {
		private void InitializeComponent() {
			Title="Payment Schedule";
			StackLayout stackTotals=new StackLayout { Padding=new Thickness(10,5) };
			AddTotal(stackTotals,"Treatment Total",nameof(PaymentPlanModuleScheduleVM.PayPlanTxTotal));
			AddTotal(stackTotals,"Completed Treatment",nameof(PaymentPlanModuleScheduleVM.PayPlanTxCompletedTotal));
			AddTotal(stackTotals,"Total Cost",nameof(PaymentPlanModuleScheduleVM.PayPlanTotalCost));
			AddTotal(stackTotals,"Principal Paid",nameof(PaymentPlanModuleScheduleVM.PrinicipalPaid));
			AddTotal(stackTotals,"Total Paid",nameof(PaymentPlanModuleScheduleVM.TotalPaid));
			AddTotal(stackTotals,"Total Due",nameof(PaymentPlanModuleScheduleVM.TotalDue));
			Switch switchHistoric=new Switch();
			switchHistoric.SetBinding(Switch.IsToggledProperty,nameof(PaymentPlanModuleScheduleVM.DoShowHistoric));
			StackLayout stackHistoric=new StackLayout { Orientation=StackOrientation.Horizontal,Children={ new Label { Text="Show Historic",VerticalTextAlignment=TextAlignment.Center },switchHistoric } };
			Button buttonNotes=new Button { Text="Notes" };
			buttonNotes.SetBinding(Button.CommandProperty,nameof(PaymentPlanModuleScheduleVM.NotesTapped_Command));
			Button buttonSummary=new Button { Text="Summary" };
			buttonSummary.SetBinding(Button.CommandProperty,nameof(PaymentPlanModuleScheduleVM.SummaryInfo_Command));
			Grid gridHeader=new Grid { ColumnSpacing=2,Margin=new Thickness(3,0,3,0) };
			string[] arrayHeaders={ "Date","Principal","Interest","Due","Payment","Balance" };
			for(int i=0;i<arrayHeaders.Length;i++) {
				gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				gridHeader.Children.Add(new Label { Text=arrayHeaders[i],FontAttributes=FontAttributes.Bold },i,0);
			}
			ListView listViewCharges=new ListView { ItemTemplate=new DataTemplate(LoadDataTemplate),RowHeight=25 };
			listViewCharges.SetBinding(ItemsView<Cell>.ItemsSourceProperty,nameof(PaymentPlanModuleScheduleVM.ListPayPlanCharges));
			Content=new StackLayout {
				Children={ stackTotals,stackHistoric,new StackLayout { Orientation=StackOrientation.Horizontal,Children={ buttonNotes,buttonSummary } },gridHeader,listViewCharges }
			};
		}

		/// <summary>
		/// Each total is a caption with its value right-aligned; "{0:C}" formats in the current
		/// culture, so 1234.5 shows as $1,234.50 under US settings.
		/// </summary>
		private static void AddTotal(StackLayout stack,string caption,string path) {
			Label labelValue=new Label { HorizontalOptions=LayoutOptions.EndAndExpand };
			labelValue.SetBinding(Label.TextProperty,new Binding(path,stringFormat:"{0:C}"));
			stack.Children.Add(new StackLayout { Orientation=StackOrientation.Horizontal,Children={ new Label { Text=caption },labelValue } });
		}
	}
}
