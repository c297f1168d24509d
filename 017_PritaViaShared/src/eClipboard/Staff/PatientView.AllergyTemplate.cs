/*
 * Builds the row template for a list of allergies and resolves the colors it uses. Each row is a
 * one-row grid with the description in a fixed-width left column and a "Reaction: " caption
 * followed by the bound reaction on the right. Text comes from the row item's
 * AllergyDefDescription and Reaction, and GetTemplateColor looks up every color by key.
 */
using PritaVia.Base;

using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	public partial class PatientView : ContentViewBase {

		///<summary>Row layout for one allergy: its description beside its reaction.</summary>
		private DataTemplate CreateAllergyTemplate() {
			// The factory runs once for each row, so each item gets its own grid and labels, and
			// the bindings resolve against that item.
			return new DataTemplate(() => {
				Grid grid=new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
				// The fixed 125 width lines descriptions up across rows, and the star column gives
				// the reaction whatever width is left.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
				Label labelDescription=new Label();
				Grid.SetRow(labelDescription,0);
				Grid.SetColumn(labelDescription,0);
				labelDescription.SetBinding(Label.TextProperty,"AllergyDefDescription");
				labelDescription.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
				labelDescription.TextColor=GetTemplateColor("colorLabelDark");
				labelDescription.HorizontalTextAlignment=TextAlignment.Start;
				labelDescription.VerticalTextAlignment=TextAlignment.Center;
				grid.Children.Add(labelDescription);
				Label labelReaction=new Label();
				Grid.SetRow(labelReaction,0);
				Grid.SetColumn(labelReaction,1);
				labelReaction.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
				labelReaction.TextColor=GetTemplateColor("colorLabelDark");
				labelReaction.HorizontalTextAlignment=TextAlignment.Start;
				labelReaction.VerticalTextAlignment=TextAlignment.Center;
				// The fixed caption and the bound value are spans of one label, so they wrap
				// together as one text.
				FormattedString formattedReaction=new FormattedString();
				Span spanCaption=new Span();
				spanCaption.Text="Reaction: ";
				spanCaption.TextColor=GetTemplateColor("colorLabelDark");
				formattedReaction.Spans.Add(spanCaption);
				Span spanReaction=new Span();
				spanReaction.SetBinding(Span.TextProperty,"Reaction");
				spanReaction.TextColor=GetTemplateColor("colorLabelDark");
				formattedReaction.Spans.Add(spanReaction);
				labelReaction.FormattedText=formattedReaction;
				grid.Children.Add(labelReaction);
				return grid;
			});
		}

		///<summary>Looks up a color resource on this view first, then on the application.</summary>
		private Color GetTemplateColor(string key) {
			// A key found on the view overrides the application's value. Resources may be null, in
			// which case the lookup goes straight to the application.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return (Color)value;
			}
			return (Color)Application.Current.Resources[key];
		}

	}
}
