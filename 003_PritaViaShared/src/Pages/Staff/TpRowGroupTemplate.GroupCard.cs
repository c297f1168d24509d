/*
 * Builds a card view in code: a rounded Frame wraps a Grid whose top row shows the bound
 * Description and whose second row holds three captioned cells bound to FeeDisplayStr,
 * PatReductionsDisplayStr and PatDisplayStr. Every binding resolves against whatever
 * BindingContext the card receives. Styling reads the "cornerRadius" and "colorLabel" entries from
 * Resources, so both must be present with matching types before this runs.
 */
using System;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Staff {
	public partial class TpRowGroupTemplate : PritaVia.Base.ContentViewBase {

		/// <summary>
		/// Each call builds a new, independent view tree, so cards never share controls.
		/// </summary>
		private object loadDataTemplate() {
			Frame frameGroup = new Frame();
			frameGroup.Margin=new Thickness(1);
			frameGroup.Padding=new Thickness(2);
			// The unboxing cast succeeds only when the resource is stored as a float; a double
			// value there throws InvalidCastException.
			frameGroup.CornerRadius=(float)Resources["cornerRadius"];
			Grid gridGroup = new Grid();
			// The 1-unit spacing leaves gaps through which the black grid background shows,
			// drawing thin lines between the cells.
			gridGroup.RowSpacing=1;
			gridGroup.ColumnSpacing=1;
			gridGroup.BackgroundColor=Color.Black;
			// Row 0 sizes to the description text, and row 1 takes all remaining height.
			gridGroup.RowDefinitions.Add(new RowDefinition { Height=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
			gridGroup.RowDefinitions.Add(new RowDefinition { Height=(GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1*") });
			Label labelDescription = new Label{
				TextColor=(Color)Resources["colorLabel"],
				FontSize=Convert.ToDouble(new FontSizeConverter().ConvertFromInvariantString("Large")),TextDecorations=(TextDecorations)new TextDecorationConverter().ConvertFromInvariantString("Underline"),FontAttributes=(FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),Padding=new Thickness(3)
			};
			labelDescription.SetBinding(Label.TextProperty,"Description");
			Frame frameDescription = new Frame {
				CornerRadius=0,
				HasShadow=false,
				Content=new StackLayout {
					Margin=new Thickness(0),Padding=new Thickness(0),
					Children={
						labelDescription,
					}
				}
			};
			Grid.SetRow(frameDescription,0);
			// No ColumnDefinitions are declared, so the columns come from the indices 0 to 2 used
			// below; spanning 3 keeps the title above all three cells.
			Grid.SetColumnSpan(frameDescription,3);
			gridGroup.Children.Add(frameDescription);
			Label labelFee = new Label{TextColor=(Color)Resources["colorLabel"],Padding=new Thickness(0)};
			// The caption sits above this value in the stack, with 5 units of top padding on the
			// caption.
			labelFee.SetBinding(Label.TextProperty,"FeeDisplayStr");
			Frame frameFee = new Frame {
				CornerRadius=0,
				Padding=new Thickness(1),
				HasShadow=false,
				Content=new StackLayout {
					Margin=new Thickness(0),Padding=new Thickness(0),
					Children={
						new Label{Text="Fee",TextColor=(Color)Resources["colorLabel"],Padding=new Thickness(0,5,0,0)},
						labelFee
					}
				}
			};
			Grid.SetRow(frameFee,1);
			Grid.SetColumn(frameFee,0);
			gridGroup.Children.Add(frameFee);
			Label labelIns = new Label{TextColor=(Color)Resources["colorLabel"],Padding=new Thickness(0)};
			labelIns.SetBinding(Label.TextProperty,"PatReductionsDisplayStr");
			Frame frameIns = new Frame {
				CornerRadius=0,
				Padding=new Thickness(1),
				HasShadow=false,
				Content=new StackLayout {
					Margin=new Thickness(0),Padding=new Thickness(0),
					Children={
						new Label{Text="Ins",TextColor=(Color)Resources["colorLabel"],Padding=new Thickness(0,5,0,0)},
						labelIns
					}
				}
			};
			Grid.SetRow(frameIns,1);
			Grid.SetColumn(frameIns,1);
			gridGroup.Children.Add(frameIns);
			Label labelPat = new Label{TextColor=(Color)Resources["colorLabel"],Padding=new Thickness(0)};
			labelPat.SetBinding(Label.TextProperty,"PatDisplayStr");
			Frame framePat = new Frame {
				CornerRadius=0,
				Padding=new Thickness(1),
				HasShadow=false,
				Content=new StackLayout {
					Margin=new Thickness(0),Padding=new Thickness(0),
					Children={
						new Label{Text="Pat",TextColor=(Color)Resources["colorLabel"],Padding=new Thickness(0,5,0,0)},
						labelPat
					}
				}
			};
			Grid.SetRow(framePat,1);
			Grid.SetColumn(framePat,2);
			gridGroup.Children.Add(framePat);
			frameGroup.Content=gridGroup;
			return frameGroup;
		}
	}
}
