/*
 * Builds, in code rather than XAML, the list cell for one procedure that can be added to a
 * treatment plan. The cell has a header showing the description and procedure code, a two-column
 * details grid with tooth number, surface, status and an Include toggle, and a rounded outer frame
 * around both. Every label and the toggle bind by string path to the cell's binding context, so
 * each item must expose a Proc object with those properties plus an AddToPlan flag. Colours,
 * styles and the corner radius come from FindTemplateResource, which checks the page's resources
 * before the application's.
 */
using PritaVia.Base;
using PritaVia.Base.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    public partial class TreatPlanModuleEditPlanAddProcPopup : PopupPageBase
    {
        ///<summary>Builds the cell shown for each procedure that can be added to the treatment plan.</summary>
        private ViewCell CreateAddProcTemplateCell()
        {
            // The description is left-aligned and the procedure code further down is
            // right-aligned, so the two sit at opposite ends of the same header row.
            Label labelDescription=new Label(){
                TextColor=(Color)FindTemplateResource("colorLight"),
                FontAttributes=FontAttributes.Bold,
                HorizontalOptions=LayoutOptions.StartAndExpand,
                VerticalOptions=LayoutOptions.StartAndExpand
            };
            labelDescription.SetBinding(Label.TextProperty,"Proc.Description");
            Frame frameDescription=new Frame(){
                BackgroundColor=(Color)FindTemplateResource("colorSecondary"),
                CornerRadius=0,
                Padding=new Thickness(3),
                HasShadow=false,
                Content=labelDescription
            };
            // The description frame covers columns 0 and 1 and the code frame covers columns 2 and
            // 3, so the header is split into two halves of equal span.
            Grid.SetColumn(frameDescription,0);
            Grid.SetColumnSpan(frameDescription,2);
            Label labelProcCode=new Label(){
                TextColor=(Color)FindTemplateResource("colorLight"),
                FontAttributes=FontAttributes.Bold,
                HorizontalOptions=LayoutOptions.EndAndExpand,
                VerticalOptions=LayoutOptions.StartAndExpand
            };
            labelProcCode.SetBinding(Label.TextProperty,"Proc.ProcCode");
            Frame frameProcCode=new Frame(){
                BackgroundColor=(Color)FindTemplateResource("colorSecondary"),
                CornerRadius=0,
                Padding=new Thickness(3),
                HasShadow=false,
                Content=labelProcCode
            };
            Grid.SetColumn(frameProcCode,2);
            Grid.SetColumnSpan(frameProcCode,2);
            Grid gridHeader=new Grid();
            // Only the one Auto row is defined, so the header grows to fit the taller of its two
            // labels.
            gridHeader.RowDefinitions.Add(new RowDefinition(){ Height=GridLength.Auto });
            gridHeader.Children.Add(frameDescription);
            gridHeader.Children.Add(frameProcCode);
            Frame frameHeader=new Frame(){
                Padding=new Thickness(3),
                Margin=new Thickness(0),
                CornerRadius=0,
                BackgroundColor=(Color)FindTemplateResource("colorSecondary"),
                IsClippedToBounds=true,
                HasShadow=false,
                Content=gridHeader
            };
            // The details form a two-by-two grid of equal Star columns: tooth number and surface
            // on row 0, status and the Include toggle on row 1.
            Grid gridDetails=new Grid(){
                Style=(Style)FindTemplateResource("GridStylized")
            };
            gridDetails.RowDefinitions.Add(new RowDefinition(){ Height=GridLength.Auto });
            gridDetails.RowDefinitions.Add(new RowDefinition(){ Height=GridLength.Auto });
            gridDetails.ColumnDefinitions.Add(new ColumnDefinition(){ Width=new GridLength(1,GridUnitType.Star) });
            gridDetails.ColumnDefinitions.Add(new ColumnDefinition(){ Width=new GridLength(1,GridUnitType.Star) });
            // The tooth-number cell gets no left margin, while the other detail cells get 1 on
            // every side.
            Frame frameToothNum=CreateDetailFrame("Tooth Number","Proc.ToothNum",new Thickness(0,1,1,1));
            Grid.SetRow(frameToothNum,0);
            Grid.SetColumn(frameToothNum,0);
            gridDetails.Children.Add(frameToothNum);
            Frame frameSurface=CreateDetailFrame("Surface","Proc.Surf",new Thickness(1));
            Grid.SetRow(frameSurface,0);
            Grid.SetColumn(frameSurface,1);
            gridDetails.Children.Add(frameSurface);
            Frame frameStatus=CreateDetailFrame("Status","Proc.ProcStatus",new Thickness(1));
            Grid.SetRow(frameStatus,1);
            Grid.SetColumn(frameStatus,0);
            gridDetails.Children.Add(frameStatus);
            // The toggle switches between the two SVG icons according to IsChecked, and IsChecked
            // is bound to the item's AddToPlan, so the toggle reflects whether the procedure is
            // included in the plan.
            ODButtonBool buttonInclude=new ODButtonBool(){
                WidthRequest=200,
                HeightRequest=50,
                Margin=new Thickness(5),
                IconUnchecked=(ImageSource)new SvgResourceExtension(){ Source="PritaVia.Base.Resources.square_uncheck_regular.svg" }.ProvideValue(null),
                IconChecked=(ImageSource)new SvgResourceExtension(){ Source="PritaVia.Base.Resources.square_check_regular.svg" }.ProvideValue(null),
                IsCheckedColor=(Color)FindTemplateResource("colorSecondary")
            };
            buttonInclude.SetValue(ODButton.TextProperty,"Include");
            buttonInclude.SetBinding(ODButtonBool.IsCheckedProperty,"AddToPlan");
            Grid.SetRow(buttonInclude,1);
            Grid.SetColumn(buttonInclude,1);
            gridDetails.Children.Add(buttonInclude);
            StackLayout mainStackLayoutList=new StackLayout(){
                Spacing=0
            };
            mainStackLayoutList.Children.Add(frameHeader);
            mainStackLayoutList.Children.Add(gridDetails);
            // The outer frame clips to its bounds, so the square-cornered header and grid inside
            // are trimmed to the rounded corners taken from "cornerRadius".
            Frame frameOuter=new Frame(){
                Margin=new Thickness(10),
                Padding=new Thickness(0),
                CornerRadius=(float)FindTemplateResource("cornerRadius"),
                IsClippedToBounds=true,
                Content=mainStackLayoutList
            };
            // Every call builds a new view tree, so no two cells share views.
            return new ViewCell(){ View=frameOuter };
        }

        ///<summary>A framed cell of the details grid with a header label and a bound value label.</summary>
        private Frame CreateDetailFrame(string header,string bindingPath,Thickness margin)
        {
            Label labelHeader=new Label(){
                Text=header,
                Style=(Style)FindTemplateResource("GridHeaderLabel")
            };
            // Only the value label is bound; the header label's text is fixed to the string that
            // was passed in.
            Label labelValue=new Label(){
                TextColor=(Color)FindTemplateResource("colorLabel"),
                Padding=new Thickness(3)
            };
            labelValue.SetBinding(Label.TextProperty,bindingPath);
            StackLayout stackLayout=new StackLayout(){
                BackgroundColor=Color.White,
                Margin=margin,
                Padding=new Thickness(0)
            };
            stackLayout.Children.Add(labelHeader);
            stackLayout.Children.Add(labelValue);
            return new Frame(){
                Style=(Style)FindTemplateResource("GridFrame"),
                Content=stackLayout
            };
        }

        ///<summary>Looks a resource up on this page first, then in the application's resources.</summary>
        private object FindTemplateResource(string key)
        {
            // The page is checked first, so a key defined on the page overrides the same key in
            // the application's resources.
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return value;
            }
            if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
                return value;
            }
            // Null comes back when neither dictionary has the key. Unboxing that null into Color
            // or float at the callers throws, so those keys must exist; a Style cast of null just
            // leaves no style applied.
            return null;
        }
    }
}
