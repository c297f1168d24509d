/*
 * Builds the template for one allergy row and resolves the text color it uses. The template's
 * factory makes a two-column grid: the item's AllergyDefDescription on the left, and "Reaction: "
 * followed by its bound Reaction on the right. Every label and span is colored through
 * GetLabelDarkColor.
 */
using System;
using FFImageLoading;
using PritaVia.Base;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace PritaVia.Shared.MobileWeb {
	public partial class PatientView : ContentViewBase {
		///<summary>Builds the row shown for one allergy: its description beside its reaction.</summary>
		private DataTemplate CreateAllergyTemplate() {
			// The factory runs once for each displayed item, so each row gets its own grid and
			// labels.
			return new DataTemplate(() => {
				Grid grid = new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// The fixed 125-unit first column keeps descriptions aligned, and the star column
				// takes the remaining width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(125) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				Label labelDescription = new Label {
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					TextColor = GetLabelDarkColor(),
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center
				};
				labelDescription.SetBinding(Label.TextProperty, "AllergyDefDescription");
				grid.Children.Add(labelDescription, 0, 0);
				Label labelReaction = new Label {
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					TextColor = GetLabelDarkColor(),
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center
				};
				FormattedString formattedReaction = new FormattedString();
				formattedReaction.Spans.Add(new Span {
					Text = "Reaction: ",
					TextColor = GetLabelDarkColor()
				});
				Span spanReaction = new Span {
					TextColor = GetLabelDarkColor()
				};
				// Binding the span rather than the label keeps the fixed prefix, so an item with
				// no Reaction shows only "Reaction: ".
				spanReaction.SetBinding(Span.TextProperty, "Reaction");
				formattedReaction.Spans.Add(spanReaction);
				labelReaction.FormattedText = formattedReaction;
				grid.Children.Add(labelReaction, 1, 0);
				return grid;
			});
		}

		///<summary>Returns the shared dark label color, looked up in this view's resources first and then in the application's.</summary>
		private Color GetLabelDarkColor() {
			// A view-level "colorLabelDark" takes precedence; if neither dictionary holds the key,
			// the application lookup throws.
			if (Resources != null && Resources.TryGetValue("colorLabelDark", out object color)) {
				return (Color)color;
			}
			return (Color)Application.Current.Resources["colorLabelDark"];
		}
	}
}
