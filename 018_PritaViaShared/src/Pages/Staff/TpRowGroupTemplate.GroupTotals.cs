/*
 * Builds in code, not XAML, a rounded card with a colored header showing the bound description and
 * a grid of five bound total cells. LoadGroupTemplate assembles the card and calls
 * CreateTotalFrame once per total. Both read colors, the corner radius and styles through
 * GetStaticResource. Every value label uses a binding path, so the card shows data only once a
 * binding context with those property names reaches it.
 */
using WeldaNex;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using Lottie.Forms;
using xCodeBaseStandard;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using FFImageLoading.Forms;
using PritaVia.Shared.Messages;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TpRowGroupTemplate : PritaVia.Base.ContentViewBase {

		///<summary>Builds the view for a group of treatment plan rows. Shows the group description in a header and the group totals in a grid below.</summary>
		private View LoadGroupTemplate() {
			Frame frameGroup=new Frame();
			frameGroup.Margin=new Thickness(5);
			frameGroup.Padding=new Thickness(0);
			frameGroup.CornerRadius=GetStaticResource<float>("cornerRadius");
			// Clipping makes the header's square corners (CornerRadius 0) follow the outer frame's
			// rounded corners.
			frameGroup.IsClippedToBounds=true;
			StackLayout stackLayoutGroup=new StackLayout();
			//Header with the group description
			Frame frameHeader=new Frame();
			frameHeader.BackgroundColor=GetStaticResource<Color>("colorSecondary");
			frameHeader.Padding=new Thickness(3);
			frameHeader.Margin=new Thickness(0);
			frameHeader.CornerRadius=0;
			frameHeader.HasShadow=false;
			Grid gridHeader=new Grid();
			Label labelDescription=new Label();
			Grid.SetColumn(labelDescription,0);
			// The path is resolved against the BindingContext inherited from this view, so the
			// header updates whenever that context changes.
			labelDescription.SetBinding(Label.TextProperty,"Description");
			labelDescription.LineBreakMode=LineBreakMode.TailTruncation;
			labelDescription.FontAttributes=FontAttributes.Bold;
			labelDescription.VerticalTextAlignment=TextAlignment.Center;
			labelDescription.HorizontalTextAlignment=TextAlignment.Start;
			labelDescription.TextColor=GetStaticResource<Color>("colorLight");
			gridHeader.Children.Add(labelDescription);
			frameHeader.Content=gridHeader;
			stackLayoutGroup.Children.Add(frameHeader);
			//Grid of totals
			Grid gridTotals=new Grid();
			gridTotals.Margin=new Thickness(0);
			gridTotals.Padding=new Thickness(10);
			gridTotals.RowSpacing=10;
			gridTotals.ColumnSpacing=10;
			gridTotals.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
			gridTotals.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
			// The three equal star weights give each column one third of the width. The five cells
			// fill all of row 0 and columns 0 and 1 of row 1, which leaves row 1, column 2 empty.
			gridTotals.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
			gridTotals.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
			gridTotals.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
			// The margin goes to the cell's inner stack, not the frame. This first cell has no
			// left inset, while every other cell gets 1 on each side.
			gridTotals.Children.Add(CreateTotalFrame(0,0,new Thickness(0,1,1,1),"Fee","FeeDisplayStr"));
			gridTotals.Children.Add(CreateTotalFrame(0,1,new Thickness(1),"PriIns","PriInsDisplayStr"));
			gridTotals.Children.Add(CreateTotalFrame(0,2,new Thickness(1),"SecIns","SecInsDisplayStr"));
			gridTotals.Children.Add(CreateTotalFrame(1,0,new Thickness(1),"Discount","DiscountDisplayStr"));
			gridTotals.Children.Add(CreateTotalFrame(1,1,new Thickness(1),"Pat","PatDisplayStr"));
			stackLayoutGroup.Children.Add(gridTotals);
			frameGroup.Content=stackLayoutGroup;
			return frameGroup;
		}

		///<summary>Creates one cell of the totals grid, with a header label and a label bound to the given path.</summary>
		private Frame CreateTotalFrame(int row,int column,Thickness marginStack,string header,string bindingPath) {
			Frame frame=new Frame();
			// These attached properties are only read when the grid lays out its children, so
			// setting them before the frame is added works.
			Grid.SetRow(frame,row);
			Grid.SetColumn(frame,column);
			frame.Style=GetStaticResource<Style>("GridFrame");
			StackLayout stackLayout=new StackLayout();
			stackLayout.BackgroundColor=Color.White;
			stackLayout.Margin=marginStack;
			stackLayout.Padding=new Thickness(0);
			Label labelHeader=new Label();
			labelHeader.Text=header;
			labelHeader.Style=GetStaticResource<Style>("GridHeaderLabel");
			stackLayout.Children.Add(labelHeader);
			Label labelValue=new Label();
			labelValue.SetBinding(Label.TextProperty,bindingPath);
			labelValue.TextColor=GetStaticResource<Color>("colorLabel");
			labelValue.Padding=new Thickness(3);
			stackLayout.Children.Add(labelValue);
			frame.Content=stackLayout;
			return frame;
		}

		///<summary>Looks up a resource in this view's resources first, then in the application's resources.</summary>
		private T GetStaticResource<T>(string key) {
			// A key found in this view's own resources wins over the application-wide one of the
			// same name.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return (T)value;
			}
			// A missing key throws here. The unboxing cast must match the stored type exactly: a
			// double stored under "cornerRadius" would make GetStaticResource<float> throw
			// InvalidCastException.
			return (T)Application.Current.Resources[key];
		}
	}
}
