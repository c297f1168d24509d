/*
 * Builds, in code rather than XAML, the list cell for the add-procedure popup. It is a rounded
 * outer frame holding a coloured header with the procedure's description and code, then a
 * four-column row with tooth number, surface, status and an Include toggle. All values are bound
 * by path, so the cell shows whichever item the list gives it as binding context. That item needs
 * a Proc with Description, ProcCode, ToothNum, Surf and ProcStatus, plus AddToPlan. Colours,
 * corner radius and styles come from GetStaticResource. CreateDetailFrame builds each of the three
 * labelled detail columns.
 */
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.Pages.Staff
{
    public partial class TreatPlanModuleEditPlanAddProcPopup : PopupPageBase
    {
        ///<summary>Builds the cell that shows one procedure that can be added to the treatment plan.</summary>
        private ViewCell CreateAddProcViewCell()
        {
            ViewCell viewCell=new ViewCell();
            Frame frameOuter=new Frame();
            frameOuter.Margin=new Thickness(10);
            frameOuter.Padding=new Thickness(0);
            // Unboxing straight to float throws if the key is missing or holds a value that is not
            // a boxed float, such as a double.
            frameOuter.CornerRadius=(float)GetStaticResource("cornerRadius");
            frameOuter.IsClippedToBounds=true;
            StackLayout stackLayoutMain=new StackLayout();
            stackLayoutMain.Spacing=0;
            //Header with the description and the procedure code
            Frame frameHeader=new Frame();
            frameHeader.Padding=new Thickness(3);
            frameHeader.Margin=new Thickness(0);
            frameHeader.CornerRadius=0;
            frameHeader.BackgroundColor=(Color)GetStaticResource("colorSecondary");
            frameHeader.IsClippedToBounds=true;
            frameHeader.HasShadow=false;
            Grid gridHeader=new Grid();
            // No column definitions are added, so the header's column layout comes only from the
            // column indices and spans set on its two children.
            gridHeader.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            Frame frameDescription=new Frame();
            frameDescription.BackgroundColor=(Color)GetStaticResource("colorSecondary");
            Grid.SetColumn(frameDescription,0);
            // The description takes columns 0 and 1, and the code takes columns 2 and 3.
            Grid.SetColumnSpan(frameDescription,2);
            frameDescription.CornerRadius=0;
            frameDescription.Padding=new Thickness(3);
            frameDescription.HasShadow=false;
            Label labelDescription=new Label();
            // The path is relative to the cell's binding context, so the list item must expose a
            // Proc property.
            labelDescription.SetBinding(Label.TextProperty,"Proc.Description");
            labelDescription.TextColor=(Color)GetStaticResource("colorLight");
            labelDescription.FontAttributes=FontAttributes.Bold;
            labelDescription.HorizontalOptions=LayoutOptions.StartAndExpand;
            labelDescription.VerticalOptions=LayoutOptions.StartAndExpand;
            frameDescription.Content=labelDescription;
            gridHeader.Children.Add(frameDescription);
            Frame frameProcCode=new Frame();
            frameProcCode.BackgroundColor=(Color)GetStaticResource("colorSecondary");
            Grid.SetColumn(frameProcCode,2);
            Grid.SetColumnSpan(frameProcCode,2);
            frameProcCode.CornerRadius=0;
            frameProcCode.Padding=new Thickness(3);
            frameProcCode.HasShadow=false;
            Label labelProcCode=new Label();
            labelProcCode.SetBinding(Label.TextProperty,"Proc.ProcCode");
            labelProcCode.TextColor=(Color)GetStaticResource("colorLight");
            labelProcCode.FontAttributes=FontAttributes.Bold;
            // EndAndExpand pushes the code to the right edge of its frame, opposite the
            // start-aligned description.
            labelProcCode.HorizontalOptions=LayoutOptions.EndAndExpand;
            labelProcCode.VerticalOptions=LayoutOptions.StartAndExpand;
            frameProcCode.Content=labelProcCode;
            gridHeader.Children.Add(frameProcCode);
            frameHeader.Content=gridHeader;
            stackLayoutMain.Children.Add(frameHeader);
            //Details grid
            Grid gridDetails=new Grid();
            gridDetails.Style=(Style)GetStaticResource("GridStylized");
            gridDetails.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            // There are four equal star columns, each a quarter of the width: three detail frames
            // and the Include button.
            gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
            gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
            gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
            gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
            // The margin goes on the white inner stack, so the first column has no gap on its left
            // edge (0,1,1,1 is left, top, right, bottom) while the other columns keep 1 on every
            // side.
            Frame frameToothNum=CreateDetailFrame(0,"Tooth Number","Proc.ToothNum",new Thickness(0,1,1,1));
            gridDetails.Children.Add(frameToothNum);
            Frame frameSurf=CreateDetailFrame(1,"Surface","Proc.Surf",new Thickness(1));
            gridDetails.Children.Add(frameSurf);
            Frame frameStatus=CreateDetailFrame(2,"Status","Proc.ProcStatus",new Thickness(1));
            gridDetails.Children.Add(frameStatus);
            ODButtonBool buttonInclude=new ODButtonBool();
            Grid.SetRow(buttonInclude,0);
            Grid.SetColumn(buttonInclude,3);
            buttonInclude.SetValue(PritaVia.Base.Controls.ODButton.TextProperty,"Include");
            buttonInclude.WidthRequest=200;
            buttonInclude.HeightRequest=50;
            buttonInclude.Margin=new Thickness(5);
            // The markup extension is called by hand with no service provider, which turns the
            // embedded SVG resource path into an ImageSource outside XAML.
            buttonInclude.IconUnchecked=(ImageSource)new SvgResourceExtension { Source="PritaVia.Base.Resources.square_uncheck_regular.svg" }.ProvideValue(null);
            buttonInclude.IconChecked=(ImageSource)new SvgResourceExtension { Source="PritaVia.Base.Resources.square_check_regular.svg" }.ProvideValue(null);
            buttonInclude.IsCheckedColor=(Color)GetStaticResource("colorSecondary");
            // The checked state follows the item's AddToPlan. Whether a tap writes back to it
            // depends on the property's default binding mode.
            buttonInclude.SetBinding(ODButtonBool.IsCheckedProperty,"AddToPlan");
            gridDetails.Children.Add(buttonInclude);
            stackLayoutMain.Children.Add(gridDetails);
            frameOuter.Content=stackLayoutMain;
            // The cell's View is set only after the whole tree is built, which hands the finished
            // layout to the list.
            viewCell.View=frameOuter;
            return viewCell;
        }

        ///<summary>Builds a framed header label with a bound value label below it, placed in the given column of the first row.</summary>
        private Frame CreateDetailFrame(int column,string headerText,string bindingPath,Thickness margin)
        {
            Frame frame=new Frame();
            // Each detail frame always goes in row 0, the only row gridDetails defines. The caller
            // must add the frame to the grid itself.
            Grid.SetRow(frame,0);
            Grid.SetColumn(frame,column);
            frame.Style=(Style)GetStaticResource("GridFrame");
            StackLayout stackLayout=new StackLayout();
            stackLayout.BackgroundColor=Color.White;
            stackLayout.Margin=margin;
            stackLayout.Padding=new Thickness(0);
            Label labelHeader=new Label();
            labelHeader.Text=headerText;
            labelHeader.Style=(Style)GetStaticResource("GridHeaderLabel");
            stackLayout.Children.Add(labelHeader);
            Label labelValue=new Label();
            // The binding context is inherited from the cell, so bindingPath is resolved against
            // the list item, for example "Proc.Surf".
            labelValue.SetBinding(Label.TextProperty,bindingPath);
            labelValue.TextColor=(Color)GetStaticResource("colorLabel");
            labelValue.Padding=new Thickness(3);
            stackLayout.Children.Add(labelValue);
            frame.Content=stackLayout;
            return frame;
        }

        ///<summary>Looks the key up in this page's resources first, then in the application's resources.</summary>
        private object GetStaticResource(string key)
        {
            // Page resources are checked first, so a page-level key overrides an application-level
            // key with the same name.
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return value;
            }
            if(Application.Current!=null && Application.Current.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
                return value;
            }
            // A missing key gives null. Callers that cast to Color or float then throw, while a
            // Style cast just yields null and the default style.
            return null;
        }
    }
}
