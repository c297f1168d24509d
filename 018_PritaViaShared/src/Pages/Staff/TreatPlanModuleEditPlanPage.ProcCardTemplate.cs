/*
 * Builds, in code, the card that shows one treatment-plan procedure: a shadowed frame holding a
 * two-row grid of six equal columns, with description and code on top and tooth, surface and
 * priority below. Most bindings have no source, so they resolve against whatever item is set as
 * the card's BindingContext. The tap command and the priority list are bound through the page
 * itself via source:this, so they reach into the page's BindingContext. Colours and the corner
 * radius come from GetStaticResource, which checks the page's resources before the application's.
 */
using WeldaNex;
using PritaVia.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Base.zXing.Net.Mobile.Forms;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TreatPlanModuleEditPlanPage : PageBase {

		///<summary>Builds the card shown for one procedure of the treatment plan.</summary>
		private View LoadProcTemplate() {
			// The corner radius is unboxed straight to float, so the cornerRadius resource must be
			// stored as a float; a double or a missing key makes this cast throw.
			Frame frameProc=new Frame {
				Margin=new Thickness(0),
				Padding=new Thickness(0),
				CornerRadius=(float)GetStaticResource("cornerRadius"),
				HasShadow=true,
				IsClippedToBounds=true
			};
			TapGestureRecognizer tapGestureRecognizer=new TapGestureRecognizer();
			// source:this makes the path start at the page, so tapping anywhere on the card runs
			// the page view model's ManageProcPriorityCommand rather than one on the item.
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,new Binding("BindingContext.ManageProcPriorityCommand",source:this));
			// Binding to "." passes the card's own BindingContext, the procedure item, as the
			// command parameter.
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty,new Binding("."));
			frameProc.GestureRecognizers.Add(tapGestureRecognizer);
			Grid gridProc=new Grid {
				Margin=new Thickness(0),
				Padding=new Thickness(0),
				RowSpacing=0,
				ColumnSpacing=0
			};
			// Row 0 takes the remaining height for the header and row 1 sizes to the detail cells;
			// with six equal star columns, each lower cell spans two columns, a third of the
			// width.
			gridProc.RowDefinitions.Add(new RowDefinition { Height=new GridLength(1,GridUnitType.Star) });
			gridProc.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
			for(int i=0;i<6;i++) {
				gridProc.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
			}
			//Header: description and procedure code
			Frame frameHeader=new Frame {
				BackgroundColor=(Color)GetStaticResource("colorSecondary"),
				Padding=new Thickness(3),
				Margin=new Thickness(0)
			};
			Grid.SetRow(frameHeader,0);
			Grid.SetColumn(frameHeader,0);
			// Spanning all six columns stretches the header across the card's full width.
			Grid.SetColumnSpan(frameHeader,6);
			Grid gridHeader=new Grid();
			Frame frameDescription=new Frame {
				BackgroundColor=(Color)GetStaticResource("colorSecondary"),
				CornerRadius=0,
				Padding=new Thickness(3),
				HasShadow=false
			};
			Grid.SetRow(frameDescription,0);
			Grid.SetColumn(frameDescription,0);
			Grid.SetColumnSpan(frameDescription,4);
			Label labelDescription=new Label {
				TextColor=(Color)GetStaticResource("colorLabel"),
				FontAttributes=FontAttributes.Bold,
				HorizontalOptions=LayoutOptions.StartAndExpand,
				VerticalOptions=LayoutOptions.StartAndExpand
			};
			labelDescription.SetBinding(Label.TextProperty,new Binding("Proc.Description"));
			frameDescription.Content=labelDescription;
			gridHeader.Children.Add(frameDescription);
			Frame frameProcCode=new Frame {
				BackgroundColor=(Color)GetStaticResource("colorSecondary"),
				CornerRadius=0,
				Padding=new Thickness(3),
				HasShadow=false
			};
			Grid.SetRow(frameProcCode,0);
			Grid.SetColumn(frameProcCode,4);
			Grid.SetColumnSpan(frameProcCode,2);
			Label labelProcCode=new Label {
				TextColor=(Color)GetStaticResource("colorLabel"),
				FontAttributes=FontAttributes.Bold,
				HorizontalOptions=LayoutOptions.EndAndExpand,
				VerticalOptions=LayoutOptions.StartAndExpand
			};
			labelProcCode.SetBinding(Label.TextProperty,new Binding("Proc.ProcCode"));
			frameProcCode.Content=labelProcCode;
			gridHeader.Children.Add(frameProcCode);
			frameHeader.Content=gridHeader;
			gridProc.Children.Add(frameHeader);
			//Tooth
			Frame frameTooth=new Frame {
				CornerRadius=0,
				Padding=new Thickness(3),
				HasShadow=false
			};
			Grid.SetRow(frameTooth,1);
			Grid.SetColumn(frameTooth,0);
			Grid.SetColumnSpan(frameTooth,2);
			StackLayout stackTooth=new StackLayout {
				Margin=new Thickness(0),
				Padding=new Thickness(0)
			};
			stackTooth.Children.Add(new Label {
				Text="Tth",
				TextColor=(Color)GetStaticResource("colorLabel")
			});
			Label labelToothNum=new Label {
				TextColor=(Color)GetStaticResource("colorLabel")
			};
			// Like the other bindings without a source, this reads from the item set as the card's
			// BindingContext, here its Proc.ToothNum.
			labelToothNum.SetBinding(Label.TextProperty,new Binding("Proc.ToothNum"));
			stackTooth.Children.Add(labelToothNum);
			frameTooth.Content=stackTooth;
			gridProc.Children.Add(frameTooth);
			//Surface
			Frame frameSurf=new Frame {
				CornerRadius=0,
				Padding=new Thickness(3),
				HasShadow=false
			};
			Grid.SetRow(frameSurf,1);
			Grid.SetColumn(frameSurf,2);
			Grid.SetColumnSpan(frameSurf,2);
			StackLayout stackSurf=new StackLayout {
				Margin=new Thickness(0),
				Padding=new Thickness(0)
			};
			stackSurf.Children.Add(new Label {
				Text="Surf",
				TextColor=(Color)GetStaticResource("colorLabel")
			});
			Label labelSurf=new Label {
				TextColor=(Color)GetStaticResource("colorLabel")
			};
			labelSurf.SetBinding(Label.TextProperty,new Binding("Proc.Surf"));
			stackSurf.Children.Add(labelSurf);
			frameSurf.Content=stackSurf;
			gridProc.Children.Add(frameSurf);
			//Priority
			Frame framePriority=new Frame {
				CornerRadius=0,
				Padding=new Thickness(3),
				HasShadow=false
			};
			Grid.SetRow(framePriority,1);
			Grid.SetColumn(framePriority,4);
			Grid.SetColumnSpan(framePriority,2);
			StackLayout stackPriority=new StackLayout {
				Margin=new Thickness(0),
				Padding=new Thickness(0)
			};
			stackPriority.Children.Add(new Label {
				Text="Priority",
				TextColor=(Color)GetStaticResource("colorLabel")
			});
			ODPicker pickerPriority=new ODPicker();
			// The picker is bound both by index (DefSelectedIndex) and by item (Def) against the
			// card's item, while its choices come from the page's
			// ModuleData.ListAvailablePriority.
			pickerPriority.SetBinding(Picker.SelectedIndexProperty,new Binding("DefSelectedIndex"));
			pickerPriority.DisplayMemberPath="ItemName";
			pickerPriority.SetBinding(BindablePicker.ItemsSourceProperty,new Binding("BindingContext.ModuleData.ListAvailablePriority",source:this));
			pickerPriority.SetBinding(BindablePicker.SelectedItemProperty,new Binding("Def"));
			// Unlike the tap gesture, this command binding has no source, so
			// ManageProcPriorityCommand is looked up on the item itself.
			pickerPriority.SetBinding(ODPicker.ItemSelectedCommandProperty,new Binding("ManageProcPriorityCommand"));
			stackPriority.Children.Add(pickerPriority);
			framePriority.Content=stackPriority;
			gridProc.Children.Add(framePriority);
			frameProc.Content=gridProc;
			return frameProc;
		}

		///<summary>Looks up a resource on this page first, then on the application.</summary>
		private object GetStaticResource(string key) {
			// The page's Resources is checked for null before the lookup, since a page that
			// declares no resources may have none.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			// TryGetValue sets value to null when the key is absent here too, so a key found in
			// neither dictionary returns null.
			Application.Current.Resources.TryGetValue(key,out value);
			return value;
		}

	}
}
