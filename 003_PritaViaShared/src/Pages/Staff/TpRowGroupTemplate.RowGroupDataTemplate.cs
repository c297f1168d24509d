/*
 * Builds, in code, a data template for one treatment plan row group: a card whose grid has a bound
 * description header across row 0 and five caption-over-value cells in row 1. CreateValueCell
 * places each value cell by column index, and GetResource supplies colors and the corner radius,
 * looking in the view's own resources before the application's.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TpRowGroupTemplate:ContentViewBase {
		public TpRowGroupTemplate() {
			InitializeComponent();
		}

		///<summary>Builds the card for one group of treatment plan rows: a description header over the fee, insurance, discount and patient columns.</summary>
		private DataTemplate CreateRowGroupDataTemplate() {
			// The factory runs once per realized item, so each item gets fresh controls whose
			// bindings resolve against that item's BindingContext.
			return new DataTemplate(() => {
				// Cells are inset by the 1-unit spacing, so the black background shows between
				// them as grid lines.
				Grid grid=new Grid {
					RowSpacing=1,
					ColumnSpacing=1,
					BackgroundColor=Color.Black
				};
				grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(1,GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(1,GridUnitType.Star) });
				// Five equal star columns, indexed 0 to 4 to match the column arguments passed to
				// CreateValueCell below.
				for(int i=0;i<5;i++) {
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				}
				Label labelDescription=new Label {
					TextColor=(Color)GetResource("colorLabel"),
					FontSize=Device.GetNamedSize(NamedSize.Large,typeof(Label)),
					TextDecorations=TextDecorations.Underline,
					FontAttributes=FontAttributes.Bold,
					Padding=new Thickness(3)
				};
				labelDescription.SetBinding(Label.TextProperty,"Description");
				StackLayout stackDescription=new StackLayout {
					Margin=new Thickness(0),
					Padding=new Thickness(0)
				};
				stackDescription.Children.Add(labelDescription);
				Frame frameDescription=new Frame {
					CornerRadius=0f,
					Padding=new Thickness(1),
					HasShadow=false,
					Content=stackDescription
				};
				Grid.SetRow(frameDescription,0);
				Grid.SetColumn(frameDescription,0);
				// Spanning all five columns puts the header across the full card width.
				Grid.SetColumnSpan(frameDescription,5);
				grid.Children.Add(frameDescription);
				grid.Children.Add(CreateValueCell(0,"Fee","FeeDisplayStr"));
				grid.Children.Add(CreateValueCell(1,"PriIns","PriInsDisplayStr"));
				grid.Children.Add(CreateValueCell(2,"SecIns","SecInsDisplayStr"));
				grid.Children.Add(CreateValueCell(3,"Discount","DiscountDisplayStr"));
				grid.Children.Add(CreateValueCell(4,"Pat","PatDisplayStr"));
				Frame frameOuter=new Frame {
					Margin=new Thickness(1),
					Padding=new Thickness(3),
					CornerRadius=(float)GetResource("cornerRadius"),
					IsClippedToBounds=true,
					Content=grid
				};
				return frameOuter;
			});
		}

		///<summary>A cell in the second row with a caption above the value bound to bindingPath.</summary>
		private Frame CreateValueCell(int column,string caption,string bindingPath) {
			Label labelCaption=new Label {
				Text=caption,
				TextColor=(Color)GetResource("colorLabel")
			};
			Label labelValue=new Label {
				TextColor=(Color)GetResource("colorLabel")
			};
			labelValue.SetBinding(Label.TextProperty,bindingPath);
			StackLayout stack=new StackLayout {
				Margin=new Thickness(0),
				Padding=new Thickness(0)
			};
			stack.Children.Add(labelCaption);
			stack.Children.Add(labelValue);
			Frame frame=new Frame {
				CornerRadius=0f,
				Padding=new Thickness(1),
				HasShadow=false,
				Content=stack
			};
			// Row 1 keeps every value cell below the header in row 0.
			Grid.SetRow(frame,1);
			Grid.SetColumn(frame,column);
			return frame;
		}

		private object GetResource(string key) {
			// Local resources are checked first, so a key defined here overrides the
			// application-wide value.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			if(Application.Current!=null && Application.Current.Resources.TryGetValue(key,out value)) {
				return value;
			}
			// A missing key returns null, and the Color and float casts in the callers then throw,
			// so every key used must exist.
			return null;
		}
	}
}
