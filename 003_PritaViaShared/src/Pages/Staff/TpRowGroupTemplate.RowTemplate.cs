/*
 * Builds the card that shows one treatment plan row. The card has a header strip with the bound
 * description, a color marker and the code, and below it a grid of five bound amount cells.
 * LoadTpRowTemplate assembles the card and calls CreateAmountCell once per amount. Both methods
 * fetch colors and styles through GetStaticResource, which looks in this view's resources before
 * the application's. Every value label binds to a path on the inherited binding context, but the
 * color marker binds to _tpRows instead.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.Pages.Staff {
    public partial class TpRowGroupTemplate: ContentViewBase {

        ///<summary>Builds the view that shows a single treatment plan row.</summary>
        private object LoadTpRowTemplate() {
            //Header: description on the left, color marker and code on the right.
            Label labelDescription=new Label {
                LineBreakMode=LineBreakMode.TailTruncation,
                FontAttributes=FontAttributes.Bold,
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Start,
                TextColor=(Color)GetStaticResource("colorLight")
            };
            // The description spans columns 0 and 1 so that stackCode, placed in column 2, sits to
            // its right in the same row.
            Grid.SetColumn(labelDescription,0);
            Grid.SetColumnSpan(labelDescription,2);
            labelDescription.SetBinding(Label.TextProperty,"Description");
            // Marker size and corner radius are 20/20/12 on iOS and 15/15/15 on Android. On other
            // platforms the width and height are -1, which Xamarin.Forms treats as no size
            // request.
            Frame frameColor=new Frame {
                Margin=new Thickness(0),
                Padding=new Thickness(0),
                HorizontalOptions=LayoutOptions.End,
                VerticalOptions=LayoutOptions.Start,
                WidthRequest=OnPlatformValue(20,15,-1),
                HeightRequest=OnPlatformValue(20,15,-1),
                CornerRadius=(float)OnPlatformValue(12,15,-1),
                HasShadow=false
            };
            // An explicit source makes the marker follow TpRowsColor on _tpRows rather than any
            // property of the row it sits in.
            frameColor.SetBinding(VisualElement.BackgroundColorProperty,new Binding("TpRowsColor",source:_tpRows));
            Label labelCode=new Label {
                TextColor=(Color)GetStaticResource("colorLight"),
                FontAttributes=FontAttributes.Bold,
                HorizontalOptions=LayoutOptions.EndAndExpand
            };
            labelCode.SetBinding(Label.TextProperty,"Code");
            Frame frameCode=new Frame {
                BackgroundColor=(Color)GetStaticResource("colorSecondary"),
                CornerRadius=0,
                Padding=new Thickness(0),
                Margin=new Thickness(0),
                HorizontalOptions=LayoutOptions.End,
                VerticalOptions=LayoutOptions.End,
                HasShadow=false,
                Content=labelCode
            };
            StackLayout stackCode=new StackLayout {
                Margin=new Thickness(0),
                Padding=new Thickness(0),
                Spacing=7,
                HorizontalOptions=LayoutOptions.End
            };
            Grid.SetRow(stackCode,0);
            Grid.SetColumn(stackCode,2);
            stackCode.Children.Add(frameColor);
            stackCode.Children.Add(frameCode);
            Grid gridHeader=new Grid();
            gridHeader.Children.Add(labelDescription);
            gridHeader.Children.Add(stackCode);
            Frame frameHeader=new Frame {
                BackgroundColor=(Color)GetStaticResource("colorSecondary"),
                Padding=new Thickness(3),
                Margin=new Thickness(0),
                CornerRadius=0,
                HasShadow=false,
                Content=gridHeader
            };
            //Amounts
            Grid gridAmounts=new Grid {
                Margin=new Thickness(0),
                Padding=new Thickness(10),
                RowSpacing=10,
                ColumnSpacing=10
            };
            // Two auto-height rows and three columns with equal star weights (4:4:4), so each
            // column gets a third of the width.
            gridAmounts.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            gridAmounts.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            gridAmounts.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
            gridAmounts.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
            gridAmounts.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
            // Fee, PriIns and SecIns fill row 0, and Discount and Pat fill row 1. The third cell
            // of row 1 stays empty. Only the Fee cell drops its left margin, so it lines up with
            // the grid's padding edge.
            gridAmounts.Children.Add(CreateAmountCell("Fee","FeeDisplayStr",0,0,new Thickness(0,1,1,1)));
            gridAmounts.Children.Add(CreateAmountCell("PriIns","PriInsDisplayStr",0,1,new Thickness(1)));
            gridAmounts.Children.Add(CreateAmountCell("SecIns","SecInsDisplayStr",0,2,new Thickness(1)));
            gridAmounts.Children.Add(CreateAmountCell("Discount","DiscountDisplayStr",1,0,new Thickness(1)));
            gridAmounts.Children.Add(CreateAmountCell("Pat","PatDisplayStr",1,1,new Thickness(1)));
            StackLayout stackMain=new StackLayout();
            stackMain.Children.Add(frameHeader);
            stackMain.Children.Add(gridAmounts);
            // IsClippedToBounds trims the square-cornered header frame to this frame's rounded
            // cornerRadius.
            Frame frameMain=new Frame {
                Margin=new Thickness(5),
                Padding=new Thickness(0),
                CornerRadius=(float)GetStaticResource("cornerRadius"),
                IsClippedToBounds=true,
                Content=stackMain
            };
            // Every call builds a fresh view tree, so cards never share controls.
            return frameMain;
        }

        ///<summary>Creates a grid cell with a header label above a bound value label.</summary>
        private Frame CreateAmountCell(string header,string bindingPath,int row,int column,Thickness margin) {
            // The header text is the literal string passed in; only the value label is bound.
            Label labelHeader=new Label {
                Text=header,
                Style=(Style)GetStaticResource("GridHeaderLabel")
            };
            Label labelValue=new Label {
                TextColor=(Color)GetStaticResource("colorLabel"),
                Padding=new Thickness(3)
            };
            // The path resolves against whatever binding context the cell inherits from the card.
            labelValue.SetBinding(Label.TextProperty,bindingPath);
            StackLayout stack=new StackLayout {
                BackgroundColor=Color.White,
                Margin=margin,
                Padding=new Thickness(0)
            };
            stack.Children.Add(labelHeader);
            stack.Children.Add(labelValue);
            Frame frame=new Frame {
                Style=(Style)GetStaticResource("GridFrame"),
                Content=stack
            };
            // These attached properties take effect only once the frame is added to a Grid, as
            // gridAmounts does with the result.
            Grid.SetRow(frame,row);
            Grid.SetColumn(frame,column);
            return frame;
        }

        ///<summary>Looks up a resource on this view first, then on the application.</summary>
        private object GetStaticResource(string key) {
            // View-level resources win over application-level ones with the same key.
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return value;
            }
            if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
                return value;
            }
            // A key found in neither dictionary yields null. The callers' (Color) and (float)
            // unboxing casts throw on null, while (Style) simply yields no style.
            return null;
        }

        /// <summary>
        /// Compares Device.RuntimePlatform against the iOS and Android names; any other platform
        /// gets valueOther.
        /// </summary>
        private static double OnPlatformValue(double valueIOS,double valueAndroid,double valueOther) {
            if(Device.RuntimePlatform==Device.iOS) {
                return valueIOS;
            }
            if(Device.RuntimePlatform==Device.Android) {
                return valueAndroid;
            }
            return valueOther;
        }
    }
}
