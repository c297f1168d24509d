/*
 * Builds in code the view for one group card: a rounded, clipped frame holding a header row (bold
 * description, a color marker and a code label) above a five-column grid of amount cells.
 * LoadDataTemplate assembles the tree and calls CreateGridCell once per amount. FindStaticResource
 * and FindReference resolve resources and named elements by searching the parentValues sequence,
 * and PlatformValue picks sizes per platform. A missing resource key throws, while a missing named
 * element yields null.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using WeldaNex;
using RenneRen;

using SkiaSharp;
using SkiaSharp.Views.Forms;
using Lottie.Forms;

namespace PritaVia.Shared.Pages.Staff
{
    public partial class TpRowGroupTemplate : ContentViewBase
	{
		private sealed partial class ProcRowCardClippedLoader {
			internal object LoadDataTemplate() {
				Frame frameGroup=new Frame();
				frameGroup.Margin=new Thickness(5);
				frameGroup.Padding=new Thickness(0);
				frameGroup.CornerRadius=(float)FindStaticResource("cornerRadius");
				// Clipping makes the square-cornered header frame (CornerRadius 0) follow the
				// outer frame's rounded corners instead of drawing over them.
				frameGroup.IsClippedToBounds=true;
				StackLayout stackGroup=new StackLayout();
				//Header with description, color marker and code
				Frame frameHeader=new Frame();
				frameHeader.BackgroundColor=(Color)FindStaticResource("colorSecondary");
				frameHeader.Padding=new Thickness(3);
				frameHeader.Margin=new Thickness(0);
				frameHeader.CornerRadius=0;
				frameHeader.HasShadow=false;
				Grid gridHeader=new Grid();
				Label labelDescription=new Label();
				Grid.SetColumn(labelDescription,0);
				// The description spans columns 0 and 1 and the code stack sits in column 2, so a
				// long description is cut at the tail by TailTruncation.
				Grid.SetColumnSpan(labelDescription,2);
				labelDescription.SetBinding(Label.TextProperty,"Description");
				labelDescription.LineBreakMode=LineBreakMode.TailTruncation;
				labelDescription.FontAttributes=FontAttributes.Bold;
				labelDescription.VerticalTextAlignment=TextAlignment.Center;
				labelDescription.HorizontalTextAlignment=TextAlignment.Start;
				labelDescription.TextColor=(Color)FindStaticResource("colorLight");
				gridHeader.Children.Add(labelDescription);
				StackLayout stackCode=new StackLayout();
				stackCode.Margin=new Thickness(0);
				stackCode.Padding=new Thickness(0);
				stackCode.Spacing=7;
				Grid.SetRow(stackCode,0);
				Grid.SetColumn(stackCode,2);
				stackCode.HorizontalOptions=LayoutOptions.End;
				Frame frameColor=new Frame();
				frameColor.Margin=new Thickness(0);
				frameColor.Padding=new Thickness(0);
				frameColor.HorizontalOptions=LayoutOptions.End;
				frameColor.VerticalOptions=LayoutOptions.Start;
				// Gives 20 on iOS, 15 on Android and -1 elsewhere; -1 is the Xamarin.Forms value
				// for no size request, so other platforms keep the default size.
				frameColor.WidthRequest=PlatformValue(20,15,-1);
				frameColor.HeightRequest=PlatformValue(20,15,-1);
				frameColor.CornerRadius=(float)PlatformValue(12,15,-1);
				// Unlike the labels, this binding does not use the card's binding context; its
				// source is the element named "_tpRows", and FindReference returns null if no
				// scope holds that name.
				frameColor.SetBinding(VisualElement.BackgroundColorProperty,new Binding("TpRowsColor",source:FindReference("_tpRows")));
				frameColor.HasShadow=false;
				stackCode.Children.Add(frameColor);
				Frame frameCode=new Frame();
				frameCode.BackgroundColor=(Color)FindStaticResource("colorSecondary");
				frameCode.CornerRadius=0;
				frameCode.Padding=new Thickness(0);
				frameCode.Margin=new Thickness(0);
				frameCode.HorizontalOptions=LayoutOptions.End;
				frameCode.VerticalOptions=LayoutOptions.End;
				frameCode.HasShadow=false;
				Label labelCode=new Label();
				labelCode.SetBinding(Label.TextProperty,"Code");
				labelCode.TextColor=(Color)FindStaticResource("colorLight");
				labelCode.FontAttributes=FontAttributes.Bold;
				labelCode.HorizontalOptions=LayoutOptions.EndAndExpand;
				frameCode.Content=labelCode;
				stackCode.Children.Add(frameCode);
				gridHeader.Children.Add(stackCode);
				frameHeader.Content=gridHeader;
				stackGroup.Children.Add(frameHeader);
				//Amounts
				Grid gridAmounts=new Grid();
				gridAmounts.Margin=new Thickness(0);
				gridAmounts.Padding=new Thickness(10);
				gridAmounts.RowSpacing=10;
				gridAmounts.ColumnSpacing=10;
				gridAmounts.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
				// Each of the five columns gets the same 4-star weight, so each takes one fifth of
				// the width left after the 10-unit column spacing. There is one column per amount
				// cell added below.
				for(int i=0;i<5;i++) {
					gridAmounts.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) });
				}
				// The leftmost cell has a left margin of 0, while the other cells have 1 on every
				// side.
				gridAmounts.Children.Add(CreateGridCell(0,"Fee","FeeDisplayStr",new Thickness(0,1,1,1)));
				gridAmounts.Children.Add(CreateGridCell(1,"PriIns","PriInsDisplayStr",new Thickness(1)));
				gridAmounts.Children.Add(CreateGridCell(2,"SecIns","SecInsDisplayStr",new Thickness(1)));
				gridAmounts.Children.Add(CreateGridCell(3,"Discount","DiscountDisplayStr",new Thickness(1)));
				gridAmounts.Children.Add(CreateGridCell(4,"Pat","PatDisplayStr",new Thickness(1)));
				stackGroup.Children.Add(gridAmounts);
				frameGroup.Content=stackGroup;
				return frameGroup;
			}

			/// <summary>
			/// The header text is fixed, while the value label binds bindingPath against the
			/// binding context it inherits from the card.
			/// </summary>
			private Frame CreateGridCell(int column,string header,string bindingPath,Thickness marginCell) {
				Frame frameCell=new Frame();
				Grid.SetRow(frameCell,0);
				Grid.SetColumn(frameCell,column);
				frameCell.Style=(Style)FindStaticResource("GridFrame");
				StackLayout stackCell=new StackLayout();
				stackCell.BackgroundColor=Color.White;
				stackCell.Margin=marginCell;
				stackCell.Padding=new Thickness(0);
				Label labelHeader=new Label();
				labelHeader.Text=header;
				labelHeader.Style=(Style)FindStaticResource("GridHeaderLabel");
				stackCell.Children.Add(labelHeader);
				Label labelValue=new Label();
				labelValue.SetBinding(Label.TextProperty,bindingPath);
				labelValue.TextColor=(Color)FindStaticResource("colorLabel");
				labelValue.Padding=new Thickness(3);
				stackCell.Children.Add(labelValue);
				frameCell.Content=stackCell;
				return frameCell;
			}

			/// <summary>
			/// Chooses among the three arguments by Device.RuntimePlatform, so callers pass iOS,
			/// Android and fallback values in that order.
			/// </summary>
			private static double PlatformValue(double iOSValue,double androidValue,double defaultValue) {
				switch(Device.RuntimePlatform) {
					case Device.iOS:
						return iOSValue;
					case Device.Android:
						return androidValue;
					default:
						return defaultValue;
				}
			}

			private object FindStaticResource(string key) {
				// The first element in parentValues whose own Resources holds the key wins.
				// Application resources are checked only when no element has it.
				foreach(object parent in parentValues) {
					if(parent is VisualElement element && element.Resources!=null && element.Resources.TryGetValue(key,out object value)) {
						return value;
					}
				}
				if(Application.Current!=null && Application.Current.Resources!=null && Application.Current.Resources.TryGetValue(key,out object appValue)) {
					return appValue;
				}
				// Throwing here reports the missing key by name, before the callers' casts such as
				// (Color) or (float) run on a result.
				throw new KeyNotFoundException("StaticResource not found for key "+key);
			}

			private object FindReference(string name) {
				foreach(object parent in parentValues) {
					if(parent is BindableObject bindable) {
						// GetNameScope returns null for elements without their own name scope; the
						// null-conditional skips those and moves on to the next element.
						object found=NameScope.GetNameScope(bindable)?.FindByName(name);
						if(found!=null) {
							return found;
						}
					}
				}
				return null;
			}
		}
	}
}
