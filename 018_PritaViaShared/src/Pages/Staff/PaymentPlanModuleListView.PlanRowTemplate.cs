/*
 * Builds, in code, the list cell for each payment plan: a selectable cell whose content is a swipe
 * view with a red Delete button on the right, over a bold heading row and a row of four currency
 * amounts. LoadDataTemplate assembles the cell and calls CreateAmountFrame once per amount column.
 * Both look up colors and styles through GetResource, which searches this view's ancestors before
 * the application resources. Bindings reach the elements named "ListView" and "_paymentPlanList"
 * through FindByName on this view.
 */
using PritaVia.Base;
using PritaVia.Base.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentPlanModuleListView : PritaVia.Base.ContentViewBase {

		///<summary>Builds the cell for one payment plan in the list.</summary>
		private object LoadDataTemplate() {
			ODListItemCell itemCell=new ODListItemCell();
			itemCell.StyleId="ItemCell";
			// IsSelected follows the SelectedItem of the element named ListView, passed through a
			// converter resource that receives this cell as its parameter.
			itemCell.SetBinding(ODListItemCell.IsSelectedProperty,new Binding("SelectedItem",
				converter:(IValueConverter)GetResource("IsODListItemCellSelectedConverter"),
				converterParameter:itemCell,
				source:this.FindByName<Element>("ListView")));
			ODButton buttonDelete=new ODButton();
			buttonDelete.SetValue(ODButton.TextProperty,"Delete");
			buttonDelete.WidthRequest=100;
			buttonDelete.SetValue(ODButton.ButtonColorProperty,Color.Red);
			// The command comes from the binding context of _paymentPlanList rather than the row's
			// own context, while the next binding passes the row's own context as the command
			// parameter.
			buttonDelete.SetBinding(ODButton.CommandProperty,new Binding("BindingContext.DeletePressed_Command",source:this.FindByName<Element>("_paymentPlanList")));
			buttonDelete.SetBinding(ODButton.CommandParameterProperty,new Binding("."));
			SwipeItemView swipeItemView=new SwipeItemView{Content=buttonDelete};
			SwipeItems swipeItems=new SwipeItems();
			swipeItems.Add(swipeItemView);
			// The Delete button shows only when the row is swiped to reveal its right-side items.
			SwipeView swipeView=new SwipeView{IsEnabled=true,RightItems=swipeItems};
			//Heading row
			Label labelHeading=new Label{
				LineBreakMode=LineBreakMode.TailTruncation,
				FontAttributes=FontAttributes.Bold,
				FontSize=Device.GetNamedSize(NamedSize.Small,typeof(Label)),
				VerticalTextAlignment=TextAlignment.Center,
				HorizontalTextAlignment=TextAlignment.Start,
				TextColor=(Color)GetResource("colorLabel")
			};
			Grid.SetColumn(labelHeading,0);
			labelHeading.SetBinding(Label.TextProperty,"Heading");
			Label labelSigned=new Label{
				Text="Signed",
				LineBreakMode=LineBreakMode.TailTruncation,
				FontAttributes=FontAttributes.Bold,
				FontSize=Device.GetNamedSize(NamedSize.Small,typeof(Label)),
				VerticalTextAlignment=TextAlignment.Center,
				HorizontalTextAlignment=TextAlignment.End,
				TextColor=(Color)GetResource("colorLabel")
			};
			Grid.SetColumn(labelSigned,1);
			// The Signed label shares the heading grid in column 1, aligned to the end, and shows
			// only while IsSigned is true.
			labelSigned.SetBinding(VisualElement.IsVisibleProperty,"IsSigned");
			Grid gridHeading=new Grid();
			gridHeading.Children.Add(labelHeading);
			gridHeading.Children.Add(labelSigned);
			//Amounts row
			Grid gridAmounts=new Grid();
			gridAmounts.Children.Add(CreateAmountFrame(0,"Principal","TotalPrincipal"));
			gridAmounts.Children.Add(CreateAmountFrame(1,"Paid","TotalPaid"));
			gridAmounts.Children.Add(CreateAmountFrame(2,"Balance","Balance"));
			gridAmounts.Children.Add(CreateAmountFrame(3,"Due","Due"));
			StackLayout stackLayout=new StackLayout{Padding=new Thickness(5)};
			stackLayout.Children.Add(gridHeading);
			stackLayout.Children.Add(gridAmounts);
			swipeView.Content=stackLayout;
			itemCell.View=swipeView;
			return itemCell;
		}

		///<summary>Builds a framed header and currency amount for one column of the amounts grid.</summary>
		private Frame CreateAmountFrame(int column,string headerText,string amountPath) {
			Label labelHeader=new Label{
				Text=headerText,
				Style=(Style)GetResource("GridHeaderLabel")
			};
			Label labelAmount=new Label{
				TextColor=(Color)GetResource("colorLabel"),
				FontAttributes=FontAttributes.Italic,
				FontSize=Device.GetNamedSize(NamedSize.Small,typeof(Label)),
				HorizontalTextAlignment=TextAlignment.Start
			};
			// "{0:C}" formats with the current culture's currency; under en-US, 1234.5 displays as
			// "$1,234.50".
			labelAmount.SetBinding(Label.TextProperty,new Binding(amountPath,stringFormat:"{0:C}"));
			StackLayout stackLayout=new StackLayout();
			stackLayout.Children.Add(labelHeader);
			stackLayout.Children.Add(labelAmount);
			Frame frame=new Frame{
				Style=(Style)GetResource("GridFrame"),
				Content=stackLayout
			};
			Grid.SetColumn(frame,column);
			// All four frames sit in row 0, and the caller's column argument (0 to 3) places them
			// side by side.
			Grid.SetRow(frame,0);
			return frame;
		}

		///<summary>Looks up a resource in this view, its ancestors and then the application.</summary>
		private object GetResource(string key) {
			// The search walks up the Parent chain and the first match wins, so a key defined
			// nearer this view overrides the same key higher up.
			for(Element element=this;element!=null;element=element.Parent) {
				if(element is VisualElement visualElement && visualElement.Resources.TryGetValue(key,out object value)) {
					return value;
				}
			}
			if(Application.Current!=null && Application.Current.Resources.TryGetValue(key,out object appValue)) {
				return appValue;
			}
			// A missing key returns null. The (Color) casts in the callers then throw, while
			// (Style) casts yield null.
			return null;
		}
	}
}
