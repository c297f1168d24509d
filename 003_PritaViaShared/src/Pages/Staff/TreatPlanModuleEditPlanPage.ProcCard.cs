/*
 * Builds the card for one treatment-plan procedure in code. A colored header frame shows the bound
 * description and procedure code. Below it sits a one-row, four-column grid holding tooth number,
 * surface, a priority picker and a read-only appointment checkbox, all inside a rounded frame.
 * Most bindings are relative to each card's binding context, but the priority list resolves
 * through the page itself. Helper methods build the cells and labels, and FindStaticResource
 * supplies their colors, styles and corner radius.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
	public partial class TreatPlanModuleEditPlanPage:PritaVia.Base.PageBase {

		///<summary>Builds the card that shows one procedure of the treatment plan.</summary>
		private View CreateProcTemplateView() {
			//Header with description and procedure code
			Label labelDescription=new Label();
			labelDescription.SetBinding(Label.TextProperty,"Proc.Description");
			labelDescription.LineBreakMode=LineBreakMode.TailTruncation;
			// The description spans the first two header columns, and the procedure code takes the
			// third, right-aligned, so a long description truncates before reaching the code.
			Grid.SetColumn(labelDescription,0);
			Grid.SetColumnSpan(labelDescription,2);
			SetPlatformFontSize(labelDescription);
			// Every resource key used here must exist in the page or application resources,
			// because FindStaticResource returns null for a missing key and unboxing null to Color
			// throws.
			labelDescription.TextColor=(Color)FindStaticResource("colorLight");
			labelDescription.FontAttributes=FontAttributes.Bold;
			Label labelProcCode=new Label();
			labelProcCode.SetBinding(Label.TextProperty,"Proc.ProcCode");
			labelProcCode.LineBreakMode=LineBreakMode.TailTruncation;
			labelProcCode.HorizontalOptions=LayoutOptions.End;
			Grid.SetColumn(labelProcCode,2);
			SetPlatformFontSize(labelProcCode);
			labelProcCode.TextColor=(Color)FindStaticResource("colorLight");
			labelProcCode.FontAttributes=FontAttributes.Bold;
			Grid gridHeader=new Grid();
			gridHeader.Children.Add(labelDescription);
			gridHeader.Children.Add(labelProcCode);
			Frame frameHeader=new Frame();
			frameHeader.BackgroundColor=(Color)FindStaticResource("colorSecondary");
			frameHeader.Padding=new Thickness(5);
			frameHeader.Margin=new Thickness(0);
			frameHeader.CornerRadius=0f;
			frameHeader.HasShadow=false;
			frameHeader.Content=gridHeader;
			//Details grid
			Grid gridDetails=new Grid();
			gridDetails.Margin=new Thickness(0);
			gridDetails.Padding=new Thickness(10);
			gridDetails.RowSpacing=10;
			gridDetails.ColumnSpacing=10;
			// One auto-height row plus four columns of equal 4* weight gives each cell a quarter
			// of the width after spacing.
			gridDetails.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
			gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
			gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
			gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
			gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
			//Tooth number
			StackLayout stackToothNum=CreateCellStack(new Thickness(0,1,1,1));
			stackToothNum.Children.Add(CreateHeaderLabel("Tooth Number"));
			stackToothNum.Children.Add(CreateValueLabel("Proc.ToothNum"));
			gridDetails.Children.Add(CreateGridFrame(stackToothNum,0));
			//Surface
			StackLayout stackSurface=CreateCellStack(new Thickness(1));
			stackSurface.Children.Add(CreateHeaderLabel("Surface"));
			stackSurface.Children.Add(CreateValueLabel("Proc.Surf"));
			gridDetails.Children.Add(CreateGridFrame(stackSurface,1));
			//Priority
			StackLayout stackPriority=CreateCellStack(new Thickness(1));
			stackPriority.Children.Add(CreateHeaderLabel("Priority"));
			ODPicker pickerPriority=new ODPicker();
			pickerPriority.SetBinding(Picker.SelectedIndexProperty,"DefSelectedIndex");
			pickerPriority.DisplayMemberPath="ItemName";
			// source:this makes this path start from the page rather than the card's context, so
			// every card shares the page's priority list, shown by each item's ItemName.
			pickerPriority.SetBinding(Picker.ItemsSourceProperty,new Binding("BindingContext.ModuleData.ListAvailablePriority",source:this));
			pickerPriority.SetBinding(Picker.SelectedItemProperty,"Def");
			// Choosing an item runs the card context's ManageProcPriorityCommand.
			pickerPriority.SetBinding(ODPicker.ItemSelectedCommandProperty,"ManageProcPriorityCommand");
			stackPriority.Children.Add(pickerPriority);
			gridDetails.Children.Add(CreateGridFrame(stackPriority,2));
			//Has appointment
			StackLayout stackHasApt=CreateCellStack(new Thickness(1));
			stackHasApt.Children.Add(CreateHeaderLabel("Has Appointment"));
			CheckBox checkHasApt=new CheckBox();
			checkHasApt.SetBinding(CheckBox.IsCheckedProperty,"Proc.HasApt");
			// The checkbox is disabled, so it only displays Proc.HasApt and the user cannot change
			// it.
			checkHasApt.IsEnabled=false;
			checkHasApt.Color=Color.Black;
			stackHasApt.Children.Add(checkHasApt);
			gridDetails.Children.Add(CreateGridFrame(stackHasApt,3));
			StackLayout stackMain=new StackLayout();
			stackMain.Children.Add(frameHeader);
			stackMain.Children.Add(gridDetails);
			Frame frameRoot=new Frame();
			frameRoot.Margin=new Thickness(5);
			frameRoot.Padding=new Thickness(0);
			// The cornerRadius resource must hold a float for this cast to succeed.
			frameRoot.CornerRadius=(float)FindStaticResource("cornerRadius");
			// Clipping to bounds trims the square-cornered header frame to the card's rounded
			// corners.
			frameRoot.IsClippedToBounds=true;
			frameRoot.Content=stackMain;
			return frameRoot;
		}

		private StackLayout CreateCellStack(Thickness margin) {
			StackLayout stackLayout=new StackLayout();
			stackLayout.BackgroundColor=Color.White;
			stackLayout.Margin=margin;
			stackLayout.Padding=new Thickness(0);
			return stackLayout;
		}

		private Frame CreateGridFrame(View content,int column) {
			Frame frame=new Frame();
			// Every cell goes in row 0, the details grid's only row, and the caller picks the
			// column.
			Grid.SetRow(frame,0);
			Grid.SetColumn(frame,column);
			frame.Style=(Style)FindStaticResource("GridFrame");
			frame.Content=content;
			return frame;
		}

		private Label CreateHeaderLabel(string text) {
			Label label=new Label();
			label.Text=text;
			label.Style=(Style)FindStaticResource("GridHeaderLabel");
			return label;
		}

		/// <summary>
		/// Binds the label text to the given path on the card's binding context.
		/// </summary>
		private Label CreateValueLabel(string path) {
			Label label=new Label();
			label.SetBinding(Label.TextProperty,path);
			label.TextColor=(Color)FindStaticResource("colorLabel");
			label.Padding=new Thickness(3);
			return label;
		}

		/// <summary>
		/// Uses Large on iOS and Medium on Android; any other platform keeps the label's default
		/// size.
		/// </summary>
		private static void SetPlatformFontSize(Label label) {
			if(Device.RuntimePlatform==Device.iOS) {
				label.FontSize=Device.GetNamedSize(NamedSize.Large,label);
			}
			else if(Device.RuntimePlatform==Device.Android) {
				label.FontSize=Device.GetNamedSize(NamedSize.Medium,label);
			}
		}

		/// <summary>
		/// Looks in the page's resources first, then the application's, and returns null when
		/// neither has the key.
		/// </summary>
		private object FindStaticResource(string key) {
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
				return value;
			}
			return null;
		}
	}
}
