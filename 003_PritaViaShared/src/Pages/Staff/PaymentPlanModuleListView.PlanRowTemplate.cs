/*
 * Builds in code the cell shown for each payment plan in the list, with style values looked up
 * first in this view's resources and then in the application's. Each cell keeps its selected state
 * in step with the list's SelectedItem through a converter that is handed the cell itself. The
 * cell holds a swipe view: swiping reveals a red Delete button on the right, and the content shows
 * a heading row with a Signed marker above a two-by-two grid of currency amounts. Bindings resolve
 * against the row's item, except the delete command, which comes from the list's binding context.
 */
using System.Diagnostics.CodeAnalysis;
using PritaVia.Base;
using PritaVia.Base.Controls;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
    public partial class PaymentPlanModuleListView : ContentViewBase {

        ///<summary>Builds one row of the payment plan list.</summary>
        private object LoadDataTemplate() {
            ODListItemCell itemCell=new ODListItemCell();
            // The binding source is the ListView rather than the row's item, so the cell updates
            // whenever the list's selection changes; passing the cell as the converter parameter
            // lets the converter see which cell it is judging.
            itemCell.SetBinding(ODListItemCell.IsSelectedProperty,new Binding("SelectedItem",
                converter:(IValueConverter)LookupStaticResource("IsODListItemCellSelectedConverter"),
                converterParameter:itemCell,
                source:ListView));
            //Swipe to reveal the delete button
            ODButton buttonDelete=new ODButton();
            buttonDelete.SetValue(ODButton.TextProperty,"Delete");
            buttonDelete.WidthRequest=100;
            buttonDelete.SetValue(ODButton.ButtonColorProperty,Color.Red);
            // The row's own binding context is a plan item, so the command path goes through
            // _paymentPlanList's BindingContext to reach the handler there.
            buttonDelete.SetBinding(ODButton.CommandProperty,new Binding("BindingContext.DeletePressed_Command",source:_paymentPlanList));
            // The path "." passes the whole bound item, so the handler receives the plan of the
            // swiped row.
            buttonDelete.SetBinding(ODButton.CommandParameterProperty,new Binding("."));
            SwipeItemView swipeItemView=new SwipeItemView();
            swipeItemView.Content=buttonDelete;
            SwipeItems swipeItems=new SwipeItems();
            swipeItems.Add(swipeItemView);
            SwipeView swipeView=new SwipeView();
            swipeView.IsEnabled=true;
            // RightItems are the items revealed when the content is swiped toward the left.
            swipeView.RightItems=swipeItems;
            StackLayout stackLayoutContent=new StackLayout();
            stackLayoutContent.Padding=new Thickness(5);
            //Heading and signed indicator
            Label labelHeading=new Label {
                LineBreakMode=LineBreakMode.TailTruncation,
                FontAttributes=FontAttributes.Bold,
                FontSize=Device.GetNamedSize(NamedSize.Small,typeof(Label)),
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Start,
                TextColor=(Color)LookupStaticResource("colorLabel")
            };
            // The heading takes column 0 and the Signed marker takes column 1 of the same row.
            Grid.SetColumn(labelHeading,0);
            labelHeading.SetBinding(Label.TextProperty,"Heading");
            Label labelSigned=new Label {
                Text="Signed",
                LineBreakMode=LineBreakMode.TailTruncation,
                FontAttributes=FontAttributes.Bold,
                FontSize=Device.GetNamedSize(NamedSize.Small,typeof(Label)),
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.End,
                TextColor=(Color)LookupStaticResource("colorLabel")
            };
            Grid.SetColumn(labelSigned,1);
            // The marker's text is fixed and only its visibility follows the item, so it shows for
            // signed plans alone.
            labelSigned.SetBinding(VisualElement.IsVisibleProperty,"IsSigned");
            Grid gridHeading=new Grid();
            gridHeading.Children.Add(labelHeading);
            gridHeading.Children.Add(labelSigned);
            stackLayoutContent.Children.Add(gridHeading);
            //Amounts
            Grid gridAmounts=new Grid();
            // The column and row arguments lay out the grid as Principal and Paid on the top row,
            // Balance and Due below.
            gridAmounts.Children.Add(CreateAmountFrame("Principal","TotalPrincipal",0,0));
            gridAmounts.Children.Add(CreateAmountFrame("Paid","TotalPaid",1,0));
            gridAmounts.Children.Add(CreateAmountFrame("Balance","Balance",0,1));
            gridAmounts.Children.Add(CreateAmountFrame("Due","Due",1,1));
            stackLayoutContent.Children.Add(gridAmounts);
            swipeView.Content=stackLayoutContent;
            itemCell.View=swipeView;
            return itemCell;
        }

        ///<summary>Creates a framed header and currency amount bound to the given path, placed in the given grid cell.</summary>
        private Frame CreateAmountFrame(string header,string path,int column,int row) {
            Label labelHeader=new Label {
                Text=header,
                Style=(Style)LookupStaticResource("GridHeaderLabel")
            };
            Label labelAmount=new Label {
                TextColor=(Color)LookupStaticResource("colorLabel"),
                FontAttributes=FontAttributes.Italic,
                FontSize=Device.GetNamedSize(NamedSize.Small,typeof(Label)),
                HorizontalTextAlignment=TextAlignment.Start
            };
            // The "{0:C}" format renders the bound number as currency in the current culture; for
            // example, 1234.5 shows as "$1,234.50" under en-US.
            labelAmount.SetBinding(Label.TextProperty,new Binding(path,stringFormat:"{0:C}"));
            StackLayout stackLayout=new StackLayout();
            stackLayout.Children.Add(labelHeader);
            stackLayout.Children.Add(labelAmount);
            Frame frame=new Frame();
            // These attached values only take effect once the frame is added to a Grid, which the
            // caller does.
            Grid.SetColumn(frame,column);
            Grid.SetRow(frame,row);
            frame.Style=(Style)LookupStaticResource("GridFrame");
            frame.Content=stackLayout;
            return frame;
        }

        ///<summary>Finds a resource in this view's resources, then in the application's resources.</summary>
        private object LookupStaticResource(string key) {
            // The null check keeps a view with no local dictionary from failing here, so lookup
            // falls through to the application level.
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return value;
            }
            // Nothing here catches a key that is also missing at the application level; the
            // dictionary indexer decides what happens then.
            return Application.Current.Resources[key];
        }
    }
}
