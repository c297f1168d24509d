/*
 * Builds, in code, the Xamarin.Forms card for one production entry of a payment plan: a rounded
 * outer frame holding a header strip over a row of six detail cells. The card's labels bind to
 * properties of whatever item becomes its binding context. The override entry instead binds its
 * change callback to RefreshAction on the page's own binding context. Colors, corner radius and
 * the short-date converter all come from GetTemplateResource, which checks page resources before
 * application resources.
 */
namespace PritaVia.Shared.Pages.Staff {
	using PritaVia.Base;
	using Xamarin.Forms;

	public partial class PaymentPlanModuleEditPage {

		///<summary>Builds the card that shows one production entry of the payment plan.</summary>
		private object LoadDataTemplate() {
			Frame frameOuter=new Frame();
			frameOuter.Margin=new Thickness(5);
			frameOuter.Padding=new Thickness(0);
			// The unboxing cast requires the "cornerRadius" resource to exist and hold a float; a
			// missing key returns null and the cast throws.
			frameOuter.CornerRadius=(float)GetTemplateResource("cornerRadius");
			// Clipping trims the square-cornered header frame to the outer frame's rounded
			// corners.
			frameOuter.IsClippedToBounds=true;
			StackLayout stackLayout=new StackLayout();
			stackLayout.Spacing=0;
			//Header with the description on the left and the production status on the right.
			Frame frameHeader=new Frame();
			frameHeader.BackgroundColor=(Color)GetTemplateResource("colorSecondary");
			frameHeader.Padding=new Thickness(0,5,0,5);
			frameHeader.Margin=new Thickness(0);
			frameHeader.CornerRadius=0;
			frameHeader.HasShadow=false;
			Grid gridHeader=new Grid();
			// Both header labels share the same grid area and differ only by alignment, so the
			// description reads from the left and the status from the right.
			Label labelDescription=CreateHeaderLabel("Description");
			gridHeader.Children.Add(labelDescription);
			Label labelProductionStatus=CreateHeaderLabel("ProductionStatus");
			labelProductionStatus.HorizontalTextAlignment=TextAlignment.End;
			gridHeader.Children.Add(labelProductionStatus);
			frameHeader.Content=gridHeader;
			stackLayout.Children.Add(frameHeader);
			//Detail row with six equally wide cells.
			Grid gridDetails=new Grid();
			// The two-unit gaps let the DarkSlateGray background show through as divider lines
			// between the white cells.
			gridDetails.ColumnSpacing=2;
			gridDetails.BackgroundColor=Color.DarkSlateGray;
			gridDetails.Padding=new Thickness(0);
			gridDetails.Margin=new Thickness(0);
			// Each column gets one star, so six cells split the width evenly, one sixth each.
			for(int i=0;i<6;i++) {
				gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
			}
			IValueConverter converterShortDate=(IValueConverter)GetTemplateResource("ToShortDateConverter");
			gridDetails.Children.Add(CreateDetailCell(0,"Date Added",
				CreateDetailValueLabel(new Binding("CreditDate",converter:converterShortDate))));
			gridDetails.Children.Add(CreateDetailCell(1,"Date",
				CreateDetailValueLabel(new Binding("ProductionDate",converter:converterShortDate))));
			gridDetails.Children.Add(CreateDetailCell(2,"Clinic",
				CreateDetailValueLabel(new Binding("ClinicDescription"))));
			gridDetails.Children.Add(CreateDetailCell(3,"Amount",
				CreateDetailValueLabel(new Binding("AmountOriginal",stringFormat:"{0:C}"))));
			ODEntryDouble entryAmountOverride=new ODEntryDouble();
			// Only this cell is editable; the other five values are read-only labels.
			entryAmountOverride.SetBinding(ODEntryDouble.DoubleValueProperty,new Binding("AmountOverride"));
			entryAmountOverride.SetValue(ODEntryDouble.LeadingCharacterProperty,"$");
			entryAmountOverride.TextColor=(Color)GetTemplateResource("colorLabel");
			// With source set to the page, the path resolves against the page's binding context
			// rather than the item, so every edited override calls the page's RefreshAction.
			entryAmountOverride.SetBinding(ODEntryDouble.OnDoubleChangedProperty,new Binding("BindingContext.RefreshAction",source:this));
			entryAmountOverride.Margin=new Thickness(5,0);
			gridDetails.Children.Add(CreateDetailCell(4,"Amount Override",entryAmountOverride));
			gridDetails.Children.Add(CreateDetailCell(5,"Amount Remaining",
				CreateDetailValueLabel(new Binding("AmountRemaining",stringFormat:"{0:C}"))));
			stackLayout.Children.Add(gridDetails);
			frameOuter.Content=stackLayout;
			return frameOuter;
		}

		///<summary>Creates a bold header label spanning both header columns, bound to the given path.</summary>
		private Label CreateHeaderLabel(string bindingPath) {
			Label label=new Label();
			label.Padding=new Thickness(3);
			Grid.SetColumn(label,0);
			Grid.SetColumnSpan(label,2);
			label.SetBinding(Label.TextProperty,bindingPath);
			// Platforms other than iOS and Android keep the label's default font size.
			if(Device.RuntimePlatform==Device.iOS) {
				label.FontSize=Device.GetNamedSize(NamedSize.Large,label);
			}
			else if(Device.RuntimePlatform==Device.Android) {
				label.FontSize=Device.GetNamedSize(NamedSize.Medium,label);
			}
			label.TextColor=(Color)GetTemplateResource("colorLight");
			label.FontAttributes=FontAttributes.Bold;
			return label;
		}

		///<summary>Creates a white cell in the given column with a bold title in the first row and the value view in the second row.</summary>
		private Grid CreateDetailCell(int column,string title,View viewValue) {
			Grid grid=new Grid();
			grid.BackgroundColor=Color.White;
			Grid.SetRow(grid,0);
			Grid.SetColumn(grid,column);
			// The one-unit top, bottom and right margins expose the dark grid background as a
			// border around each cell.
			grid.Margin=new Thickness(0,1,1,1);
			grid.Padding=new Thickness(0);
			Label labelTitle=new Label();
			Grid.SetRow(labelTitle,0);
			labelTitle.Text=title;
			labelTitle.TextColor=(Color)GetTemplateResource("colorLabel");
			labelTitle.FontAttributes=FontAttributes.Bold;
			labelTitle.Padding=new Thickness(5,0);
			grid.Children.Add(labelTitle);
			// The title sits in row 0 and the value in row 1; because no row definitions are
			// declared, the grid creates both rows.
			Grid.SetRow(viewValue,1);
			grid.Children.Add(viewValue);
			return grid;
		}

		///<summary>Creates a label whose text is set by the given binding.</summary>
		private Label CreateDetailValueLabel(BindingBase binding) {
			Label label=new Label();
			label.SetBinding(Label.TextProperty,binding);
			label.TextColor=(Color)GetTemplateResource("colorLabel");
			label.Padding=new Thickness(5,0);
			return label;
		}

		///<summary>Looks up a resource in the page's resources first, then in the application's resources.</summary>
		private object GetTemplateResource(string key) {
			// A key found in the page's own resources wins over the same key in the application's
			// resources.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
				return value;
			}
			// Callers that cast the result must expect null when neither dictionary holds the key.
			return null;
		}
	}
}
