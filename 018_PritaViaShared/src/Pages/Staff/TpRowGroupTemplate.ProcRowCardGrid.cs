/*
 * Builds, in code, the card shown for each row of a data template, with a header strip of
 * description, colour dot and code above a grid of five amount cells. LoadDataTemplate assembles
 * the tree, with CreateAmountFrame supplying each amount cell. FindReference searches the parent
 * name scopes so the colour dot can bind to a named element outside the item.
 */
using PritaVia.Base;

using SkiaSharp;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
	public partial class TpRowGroupTemplate : ContentViewBase {
		private sealed partial class ProcRowCardGridLoader {
			internal object LoadDataTemplate() {
				Label labelDescription=new Label {
					LineBreakMode=LineBreakMode.TailTruncation,
					FontAttributes=FontAttributes.Bold,
					VerticalTextAlignment=TextAlignment.Center,
					HorizontalTextAlignment=TextAlignment.Start,
				};
				// The path is relative to the item's BindingContext, so each card shows its own
				// row's Description.
				labelDescription.SetBinding(Label.TextProperty,"Description");
				labelDescription.SetDynamicResource(Label.TextColorProperty,"colorLight");
				// The description spans columns 0–1 and the code stack sits in column 2, so the
				// two never overlap.
				Grid.SetColumn(labelDescription,0);
				Grid.SetColumnSpan(labelDescription,2);
				// Size and corner radius switch on the runtime platform, giving a 20-unit dot on
				// iOS and a 15-unit dot elsewhere.
				Frame frameTpRowsColor=new Frame {
					Margin=new Thickness(0),
					Padding=new Thickness(0),
					HorizontalOptions=LayoutOptions.End,
					VerticalOptions=LayoutOptions.Start,
					WidthRequest=Device.RuntimePlatform==Device.iOS ? 20 : 15,
					HeightRequest=Device.RuntimePlatform==Device.iOS ? 20 : 15,
					CornerRadius=Device.RuntimePlatform==Device.iOS ? 12 : 15,
					HasShadow=false,
				};
				// Unlike the other bindings, this one has an explicit source: the element named
				// "_tpRows", looked up once when the template loads, so every card shares that
				// element's colour.
				frameTpRowsColor.SetBinding(VisualElement.BackgroundColorProperty,new Binding("TpRowsColor",source:FindReference("_tpRows")));
				Label labelCode=new Label {
					FontAttributes=FontAttributes.Bold,
					HorizontalOptions=LayoutOptions.EndAndExpand,
				};
				labelCode.SetBinding(Label.TextProperty,"Code");
				labelCode.SetDynamicResource(Label.TextColorProperty,"colorLight");
				Frame frameCode=new Frame {
					CornerRadius=0,
					Padding=new Thickness(0),
					Margin=new Thickness(0),
					HorizontalOptions=LayoutOptions.End,
					VerticalOptions=LayoutOptions.End,
					HasShadow=false,
					Content=labelCode,
				};
				// This uses the same resource as the header frame, so the code box blends into the
				// strip.
				frameCode.SetDynamicResource(VisualElement.BackgroundColorProperty,"colorSecondary");
				StackLayout stackLayoutCode=new StackLayout {
					Margin=new Thickness(0),
					Padding=new Thickness(0),
					Spacing=7,
					HorizontalOptions=LayoutOptions.End,
					Children={ frameTpRowsColor,frameCode },
				};
				Grid.SetRow(stackLayoutCode,0);
				Grid.SetColumn(stackLayoutCode,2);
				Grid gridHeader=new Grid {
					Children={ labelDescription,stackLayoutCode },
				};
				Frame frameHeader=new Frame {
					Padding=new Thickness(3),
					Margin=new Thickness(0),
					CornerRadius=0,
					HasShadow=false,
					Content=gridHeader,
				};
				frameHeader.SetDynamicResource(VisualElement.BackgroundColorProperty,"colorSecondary");
				// Three equal star columns give one third of the width each. The five cells fill
				// row 0 and columns 0–1 of row 1, which leaves row 1, column 2 empty.
				Grid gridAmounts=new Grid {
					Margin=new Thickness(0),
					Padding=new Thickness(10),
					RowSpacing=10,
					ColumnSpacing=10,
					RowDefinitions={
						new RowDefinition { Height=GridLength.Auto },
						new RowDefinition { Height=GridLength.Auto },
					},
					ColumnDefinitions={
						new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) },
						new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) },
						new ColumnDefinition { Width=new GridLength(4,GridUnitType.Star) },
					},
					Children={
						CreateAmountFrame(0,0,"Fee","FeeDisplayStr",new Thickness(0,1,1,1)),
						CreateAmountFrame(0,1,"PriIns","PriInsDisplayStr",new Thickness(1)),
						CreateAmountFrame(0,2,"SecIns","SecInsDisplayStr",new Thickness(1)),
						CreateAmountFrame(1,0,"Discount","DiscountDisplayStr",new Thickness(1)),
						CreateAmountFrame(1,1,"Pat","PatDisplayStr",new Thickness(1)),
					},
				};
				Frame frameRoot=new Frame {
					Margin=new Thickness(5),
					Padding=new Thickness(0),
					IsClippedToBounds=true,
					Content=new StackLayout {
						Children={ frameHeader,gridAmounts },
					},
				};
				frameRoot.SetDynamicResource(Frame.CornerRadiusProperty,"cornerRadius");
				return frameRoot;
			}

			/// <summary>
			/// The header is fixed text, and the amount comes from the binding path. Row and column
			/// are set as Grid attached properties, so the cell only lands in place once it is
			/// added to gridAmounts.
			/// </summary>
			private static Frame CreateAmountFrame(int row,int column,string header,string path,Thickness margin) {
				Label labelHeader=new Label { Text=header };
				labelHeader.SetDynamicResource(VisualElement.StyleProperty,"GridHeaderLabel");
				Label labelAmount=new Label { Padding=new Thickness(3) };
				labelAmount.SetBinding(Label.TextProperty,path);
				labelAmount.SetDynamicResource(Label.TextColorProperty,"colorLabel");
				StackLayout stackLayout=new StackLayout {
					BackgroundColor=Color.White,
					Margin=margin,
					Padding=new Thickness(0),
					Children={ labelHeader,labelAmount },
				};
				Frame frame=new Frame { Content=stackLayout };
				frame.SetDynamicResource(VisualElement.StyleProperty,"GridFrame");
				Grid.SetRow(frame,row);
				Grid.SetColumn(frame,column);
				return frame;
			}

			/// <summary>
			/// Walks parentValues in order and skips entries that are not BindableObjects or that
			/// have no name scope. Returns the first non-null match, or null if nothing is found.
			/// </summary>
			private object FindReference(string name) {
				foreach(object parentValue in parentValues) {
					if(!(parentValue is BindableObject bindableObject)) {
						continue;
					}
					INameScope nameScope=NameScope.GetNameScope(bindableObject);
					object found=nameScope?.FindByName(name);
					if(found!=null) {
						return found;
					}
				}
				return null;
			}
		}
	}
}
