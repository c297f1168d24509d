/*
 * Builds the cell view for a row group in code rather than XAML: LoadRowGroupDataTemplate lays out
 * a bordered grid with a description row over three amount boxes, each made by CreateAmountFrame.
 * Colors and corner radius come from FindStaticResource. Every label binds by property name to the
 * binding context, so that object must expose Description, FeeDisplayStr, PatReductionsDisplayStr
 * and PatDisplayStr.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using RenneRen;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Staff 
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TpRowGroupTemplate : ContentViewBase
	{
		public TpRowGroupTemplate()
		{
			InitializeComponent();
		}

		///<summary>Builds the view for one treatment plan row group: the description on top, then fee, insurance and patient amounts.</summary>
		private View LoadRowGroupDataTemplate()
		{
			// The black background shows through the one-unit spacing between child frames,
			// drawing thin dividing lines.
			Grid grid=new Grid
			{
				RowSpacing=1,
				ColumnSpacing=1,
				BackgroundColor=Color.Black,
			};
			grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
			// Row 0 fits the description's height and row 1 takes whatever height is left.
			grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(1,GridUnitType.Star) });
			Label labelDescription=new Label
			{
				TextColor=(Color)FindStaticResource("colorLabel"),
				FontSize=Device.GetNamedSize(NamedSize.Large,typeof(Label)),
				TextDecorations=TextDecorations.Underline,
				FontAttributes=FontAttributes.Bold,
				Padding=new Thickness(3),
			};
			labelDescription.SetBinding(Label.TextProperty,"Description");
			Frame frameDescription=new Frame
			{
				CornerRadius=0,
				HasShadow=false,
				Content=new StackLayout
				{
					Margin=new Thickness(0),
					Padding=new Thickness(0),
					Children={ labelDescription },
				},
			};
			Grid.SetRow(frameDescription,0);
			// Spanning three columns keeps the description across the full width above the three
			// amounts.
			Grid.SetColumnSpan(frameDescription,3);
			grid.Children.Add(frameDescription);
			// Add(view,column,row) puts Fee in column 0, Ins in column 1 and Pat in column 2, all
			// on row 1.
			grid.Children.Add(CreateAmountFrame("Fee","FeeDisplayStr"),0,1);
			grid.Children.Add(CreateAmountFrame("Ins","PatReductionsDisplayStr"),1,1);
			grid.Children.Add(CreateAmountFrame("Pat","PatDisplayStr"),2,1);
			Frame frameOuter=new Frame
			{
				Margin=new Thickness(1),
				Padding=new Thickness(2),
				CornerRadius=(float)FindStaticResource("cornerRadius"),
				Content=grid,
			};
			return frameOuter;
		}

		///<summary>Builds a box with a caption and a label bound to the given amount.</summary>
		private Frame CreateAmountFrame(string caption,string bindingPath)
		{
			Label labelCaption=new Label
			{
				Text=caption,
				TextColor=(Color)FindStaticResource("colorLabel"),
				Padding=new Thickness(0,5,0,0),
			};
			Label labelAmount=new Label
			{
				TextColor=(Color)FindStaticResource("colorLabel"),
				Padding=new Thickness(0),
			};
			labelAmount.SetBinding(Label.TextProperty,bindingPath);
			return new Frame
			{
				CornerRadius=0,
				Padding=new Thickness(1),
				HasShadow=false,
				Content=new StackLayout
				{
					Margin=new Thickness(0),
					Padding=new Thickness(0),
					Children={ labelCaption,labelAmount },
				},
			};
		}

		///<summary>Looks up a resource on this view first, then on the application.</summary>
		private object FindStaticResource(string key)
		{
			// Checking the view's own resources first lets a local key override the
			// application-wide one.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			if(Application.Current!=null && Application.Current.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
				return value;
			}
			// Callers cast this result straight to a value type, so returning null here makes
			// their cast throw.
			return null;
		}
	}
}
