/*
 * Builds the row layout for an allergy list in code rather than XAML: each row is a one-row grid
 * with the allergy description in a fixed-width left column and "Reaction: " plus the bound
 * reaction in the right column. Colors come from the "colorLabelDark" dynamic resource, so they
 * follow changes to that resource.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientView : ContentViewBase
	{
		///<summary>Template for one allergy row: the allergy description and its reaction.</summary>
		private static DataTemplate CreateAllergyTemplate()
		{
			// The factory runs once per displayed item, so every row gets its own grid and labels.
			return new DataTemplate(() =>
			{
				Grid grid=new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
				// A fixed 125-unit width keeps descriptions aligned across rows, and the star
				// column takes the remaining width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
				Label labelDescription=new Label();
				Grid.SetRow(labelDescription,0);
				Grid.SetColumn(labelDescription,0);
				labelDescription.SetBinding(Label.TextProperty,"AllergyDefDescription");
				labelDescription.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
				labelDescription.SetDynamicResource(Label.TextColorProperty,"colorLabelDark");
				labelDescription.HorizontalTextAlignment=TextAlignment.Start;
				labelDescription.VerticalTextAlignment=TextAlignment.Center;
				grid.Children.Add(labelDescription);
				Label labelReaction=new Label();
				Grid.SetRow(labelReaction,0);
				Grid.SetColumn(labelReaction,1);
				labelReaction.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
				labelReaction.SetDynamicResource(Label.TextColorProperty,"colorLabelDark");
				labelReaction.HorizontalTextAlignment=TextAlignment.Start;
				labelReaction.VerticalTextAlignment=TextAlignment.Center;
				// The caption stays fixed while the second span is bound, so an empty reaction
				// shows just "Reaction: ".
				FormattedString formattedString=new FormattedString();
				Span spanCaption=new Span { Text="Reaction: " };
				spanCaption.SetDynamicResource(Span.TextColorProperty,"colorLabelDark");
				formattedString.Spans.Add(spanCaption);
				Span spanReaction=new Span();
				// The span binds against the row item's binding context, inherited through the
				// label.
				spanReaction.SetBinding(Span.TextProperty,"Reaction");
				spanReaction.SetDynamicResource(Span.TextColorProperty,"colorLabelDark");
				formattedString.Spans.Add(spanReaction);
				labelReaction.FormattedText=formattedString;
				grid.Children.Add(labelReaction);
				return grid;
			});
		}
	}
}
