/*
 * Builds the visual template for one tooth cell: a 45-unit frame holding a label with the tooth
 * number, whose colors, text and tap behaviour all come through bindings to the templated parent.
 * The cell's item data is read from that parent's BindingContext. The tap command is read from the
 * parent's own parent, so one command serves every cell. The frame's corner radius is switched by
 * orientation state triggers.
 */
using PritaVia.Base;
using PritaVia.Shared;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PritaVia.Shared.eClipboard.Staff {
	public partial class PerioEntrySliderView:ContentViewBase {
		///<summary>Template for a single tooth cell. Values are bound to the templated parent.</summary>
		private ControlTemplate CreateToothTemplate() {
			// The factory lambda runs for each templated control, so every cell gets its own
			// label, frame, visual states and tap recognizer.
			return new ControlTemplate(() => {
				Label label=new Label() {
					VerticalOptions=LayoutOptions.Center,
					HorizontalOptions=LayoutOptions.Center,
					TextColor=Color.DarkSlateGray
				};
				// TemplatedParent resolves to the control using this template, so ToothNum comes
				// from that control's BindingContext.
				label.SetBinding(Label.TextProperty,new Binding("BindingContext.ToothNum",source:RelativeBindingSource.TemplatedParent));
				Frame frame=new Frame {
					Padding=new Thickness(0),
					HasShadow=Device.RuntimePlatform!=Device.iOS,
					HeightRequest=45,
					WidthRequest=45,
					Margin=new Thickness(2,0,2,0),
					VerticalOptions=LayoutOptions.FillAndExpand,
					HorizontalOptions=LayoutOptions.FillAndExpand,
					Content=label
				};
				// Border and background bind the same value, so the border matches the fill
				// colour.
				frame.SetBinding(Frame.BorderColorProperty,new Binding("BindingContext.CellBackgroundColor",source:RelativeBindingSource.TemplatedParent));
				frame.SetBinding(VisualElement.BackgroundColorProperty,new Binding("BindingContext.CellBackgroundColor",source:RelativeBindingSource.TemplatedParent));
				// corner radius of the cell depends on the device orientation
				VisualStateGroup visualStateGroupsCellColor=new VisualStateGroup();
				// On iOS the radius is 13 in landscape and 23 in portrait; other platforms use 50
				// in both.
				VisualState visualStateLandscape=new VisualState() { Name="Landscape" };
				visualStateLandscape.StateTriggers.Add(new OrientationStateTrigger() { Orientation=DeviceOrientation.Landscape });
				visualStateLandscape.Setters.Add(new Setter() {
					Property=Frame.CornerRadiusProperty,
					Value=Device.RuntimePlatform==Device.iOS ? 13f : 50f
				});
				visualStateGroupsCellColor.States.Add(visualStateLandscape);
				VisualState visualStatePortrait=new VisualState() { Name="Portrait" };
				visualStatePortrait.StateTriggers.Add(new OrientationStateTrigger() { Orientation=DeviceOrientation.Portrait });
				visualStatePortrait.Setters.Add(new Setter() {
					Property=Frame.CornerRadiusProperty,
					Value=Device.RuntimePlatform==Device.iOS ? 23f : 50f
				});
				visualStateGroupsCellColor.States.Add(visualStatePortrait);
				// Attaching the group lets the VisualStateManager apply the setters of whichever
				// orientation trigger is active.
				VisualStateManager.SetVisualStateGroups(frame,new VisualStateGroupList() { visualStateGroupsCellColor });
				frame.Background=new LinearGradientBrush() { 
					StartPoint=new Point(0,0),
					EndPoint=new Point(1,0),
					GradientStops= {
						new GradientStop() {
							Color=Color.AntiqueWhite,
							Offset=0,
						},
						new GradientStop() {
							Color=Color.White,
							Offset=1
						}
					}
				};
				TapGestureRecognizer tapGestureRecognizer=new TapGestureRecognizer();
				// Parent.BindingContext supplies the shared command, while the parameter is the
				// cell's own BindingContext, so a tap passes the tapped tooth item to
				// SelectToothCommand.
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,new Binding("Parent.BindingContext.SelectToothCommand",source:RelativeBindingSource.TemplatedParent));
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty,new Binding("BindingContext",source:RelativeBindingSource.TemplatedParent));
				frame.GestureRecognizers.Add(tapGestureRecognizer);
				// The frame is wrapped in a StackLayout, and that layout becomes the template's
				// root.
				StackLayout stackLayout=new StackLayout();
				stackLayout.Children.Add(frame);
				return stackLayout;
			});
		}
	}
}
