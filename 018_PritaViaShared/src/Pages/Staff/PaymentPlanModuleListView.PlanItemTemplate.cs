/*
 * Builds, in code, the row template for a list of payment plans. Each row is an ODListItemCell
 * whose selection state follows the list's SelectedItem. The row wraps a swipe view that reveals a
 * delete button, a heading row and a two-by-two grid of currency amounts made by
 * CreateAmountFrame. Styles, colors and the selection converter come from FindResource, which
 * searches this view and its ancestors before the application resources.
 */
using PritaVia.Base;
using PritaVia.Base.Controls;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPlanModuleListView : ContentViewBase {

        ///<summary>Template for one payment plan row in the list.</summary>
        private DataTemplate PaymentPlanItemTemplate => new DataTemplate(LoadPaymentPlanItemCell);

        ///<summary>Builds the cell for one payment plan: a heading row, the four amounts and a swipe-to-delete button.</summary>
        private object LoadPaymentPlanItemCell() {
            ODListItemCell itemCell=new ODListItemCell();
            // IsSelected is driven by the ListView's SelectedItem, and the converter also receives
            // this cell as its parameter, because the selected item alone does not say which row
            // is being asked about.
            Binding bindingSelected=new Binding("SelectedItem");
            bindingSelected.Source=this.FindByName<Element>("ListView");
            bindingSelected.Converter=(IValueConverter)FindResource("IsODListItemCellSelectedConverter");
            bindingSelected.ConverterParameter=itemCell;
            itemCell.SetBinding(ODListItemCell.IsSelectedProperty,bindingSelected);
            SwipeView swipeView=new SwipeView();
            swipeView.IsEnabled=true;
            ODButton buttonDelete=new ODButton();
            buttonDelete.SetValue(ODButton.TextProperty,"Delete");
            buttonDelete.WidthRequest=100d;
            buttonDelete.SetValue(ODButton.ButtonColorProperty,Color.Red);
            // The command is read from the binding context of the element named
            // "_paymentPlanList", not from the row, whose own binding context is the plan item.
            Binding bindingCommand=new Binding("BindingContext.DeletePressed_Command");
            bindingCommand.Source=this.FindByName<Element>("_paymentPlanList");
            buttonDelete.SetBinding(ODButton.CommandProperty,bindingCommand);
            // Binding "." passes the row's plan item as the command parameter, so the command gets
            // the plan to delete.
            buttonDelete.SetBinding(ODButton.CommandParameterProperty,new Binding("."));
            SwipeItemView swipeItemView=new SwipeItemView();
            swipeItemView.Content=buttonDelete;
            SwipeItems swipeItems=new SwipeItems();
            swipeItems.Add(swipeItemView);
            // Placing the button in RightItems means it is revealed by swiping the row leftward.
            swipeView.RightItems=swipeItems;
            StackLayout stackLayoutMain=new StackLayout();
            stackLayoutMain.Padding=new Thickness(5d);
            //Heading row
            Grid gridHeading=new Grid();
            Label labelHeading=new Label();
            Grid.SetColumn(labelHeading,0);
            labelHeading.SetBinding(Label.TextProperty,new Binding("Heading"));
            labelHeading.LineBreakMode=LineBreakMode.TailTruncation;
            labelHeading.FontAttributes=FontAttributes.Bold;
            labelHeading.FontSize=Device.GetNamedSize(NamedSize.Small,typeof(Label));
            labelHeading.VerticalTextAlignment=TextAlignment.Center;
            labelHeading.HorizontalTextAlignment=TextAlignment.Start;
            labelHeading.TextColor=(Color)FindResource("colorLabel");
            gridHeading.Children.Add(labelHeading);
            Label labelSigned=new Label();
            // The signed marker sits in column 1, right-aligned opposite the heading in column 0.
            Grid.SetColumn(labelSigned,1);
            labelSigned.Text="Signed";
            labelSigned.LineBreakMode=LineBreakMode.TailTruncation;
            labelSigned.FontAttributes=FontAttributes.Bold;
            labelSigned.FontSize=Device.GetNamedSize(NamedSize.Small,typeof(Label));
            labelSigned.VerticalTextAlignment=TextAlignment.Center;
            labelSigned.HorizontalTextAlignment=TextAlignment.End;
            // The label is hidden unless the plan's IsSigned is true.
            labelSigned.SetBinding(VisualElement.IsVisibleProperty,new Binding("IsSigned"));
            labelSigned.TextColor=(Color)FindResource("colorLabel");
            gridHeading.Children.Add(labelSigned);
            stackLayoutMain.Children.Add(gridHeading);
            //Amounts
            Grid gridAmounts=new Grid();
            // The arguments are column then row, so Principal and Paid form the top row and
            // Balance and Due the bottom row.
            gridAmounts.Children.Add(CreateAmountFrame(0,0,"Principal","TotalPrincipal"));
            gridAmounts.Children.Add(CreateAmountFrame(1,0,"Paid","TotalPaid"));
            gridAmounts.Children.Add(CreateAmountFrame(0,1,"Balance","Balance"));
            gridAmounts.Children.Add(CreateAmountFrame(1,1,"Due","Due"));
            stackLayoutMain.Children.Add(gridAmounts);
            swipeView.Content=stackLayoutMain;
            itemCell.View=swipeView;
            return itemCell;
        }

        ///<summary>A framed header label over a currency amount bound to the given path.</summary>
        private Frame CreateAmountFrame(int column,int row,string headerText,string bindingPath) {
            Frame frame=new Frame();
            Grid.SetColumn(frame,column);
            Grid.SetRow(frame,row);
            frame.Style=(Style)FindResource("GridFrame");
            StackLayout stackLayout=new StackLayout();
            Label labelHeader=new Label();
            labelHeader.Text=headerText;
            labelHeader.Style=(Style)FindResource("GridHeaderLabel");
            stackLayout.Children.Add(labelHeader);
            Label labelAmount=new Label();
            // "{0:C}" formats with the current culture's currency rules, so under en-US a value of
            // 1234.5 displays as $1,234.50.
            labelAmount.SetBinding(Label.TextProperty,new Binding(bindingPath,stringFormat:"{0:C}"));
            labelAmount.TextColor=(Color)FindResource("colorLabel");
            labelAmount.FontAttributes=FontAttributes.Italic;
            labelAmount.FontSize=Device.GetNamedSize(NamedSize.Small,typeof(Label));
            labelAmount.HorizontalTextAlignment=TextAlignment.Start;
            stackLayout.Children.Add(labelAmount);
            frame.Content=stackLayout;
            return frame;
        }

        ///<summary>Looks a resource up through this view and its parents, then in the application resources.</summary>
        private object FindResource(string key) {
            // The walk goes up the parent chain, and the first match wins, so a key defined nearer
            // this view overrides one defined higher up; elements that are not VisualElements are
            // passed over.
            for(Element element=this;element!=null;element=element.Parent) {
                if(element is VisualElement visualElement && visualElement.Resources.TryGetValue(key,out object value)) {
                    return value;
                }
            }
            // This is reached only when no ancestor defines the key, and the ResourceDictionary
            // indexer throws if the application resources lack it too.
            return Application.Current.Resources[key];
        }
    }
}
