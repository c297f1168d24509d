/*
 * Builds the row layout for an allergy list through a DataTemplate factory, binding each row's
 * description and reaction to that row's binding context. Text colour comes from GetResourceColor,
 * which checks this view's resources before the application's, and it is called inside the factory
 * each time a row is built.
 */
using PritaVia.Base.Main.Entities.Staff;
using PritaVia.Base.Main.Handlers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	public partial class PatientView : PritaVia.Base.ContentViewBase
	{
		///<summary>Builds the row template for a single allergy: description on the left, "Reaction: " and the reaction on the right.</summary>
		private DataTemplate CreateAllergyTemplate() {
			// The lambda runs each time the template creates a row, so colour and font size are
			// read per row, and the row's binding context must expose AllergyDefDescription and
			// Reaction.
			return new DataTemplate(() => {
				Grid grid=new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
				// A fixed 125-unit first column keeps descriptions aligned across rows, and the
				// star column takes the remaining width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
				Color colorLabelDark=GetResourceColor("colorLabelDark");
				double fontSizeMedium=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
				Label labelDescription=new Label();
				Grid.SetRow(labelDescription,0);
				Grid.SetColumn(labelDescription,0);
				labelDescription.SetBinding(Label.TextProperty,"AllergyDefDescription");
				labelDescription.FontSize=fontSizeMedium;
				labelDescription.TextColor=colorLabelDark;
				labelDescription.HorizontalTextAlignment=TextAlignment.Start;
				labelDescription.VerticalTextAlignment=TextAlignment.Center;
				grid.Children.Add(labelDescription);
				Label labelReaction=new Label();
				Grid.SetRow(labelReaction,0);
				Grid.SetColumn(labelReaction,1);
				labelReaction.FontSize=fontSizeMedium;
				labelReaction.TextColor=colorLabelDark;
				labelReaction.HorizontalTextAlignment=TextAlignment.Start;
				labelReaction.VerticalTextAlignment=TextAlignment.Center;
				// Spans let one label hold a fixed caption while only the second span is bound.
				FormattedString formattedString=new FormattedString();
				Span spanCaption=new Span();
				spanCaption.Text="Reaction: ";
				spanCaption.TextColor=colorLabelDark;
				formattedString.Spans.Add(spanCaption);
				Span spanReaction=new Span();
				spanReaction.SetBinding(Span.TextProperty,"Reaction");
				spanReaction.TextColor=colorLabelDark;
				formattedString.Spans.Add(spanReaction);
				labelReaction.FormattedText=formattedString;
				grid.Children.Add(labelReaction);
				return grid;
			});
		}

		///<summary>Looks up a colour resource on this view first, then on the application.</summary>
		private Color GetResourceColor(string key) {
			object value;
			// The Color type check skips a key that holds another type, so the cast cannot throw.
			if(Resources!=null && Resources.TryGetValue(key,out value) && value is Color) {
				return (Color)value;
			}
			if(Application.Current!=null && Application.Current.Resources!=null
				&& Application.Current.Resources.TryGetValue(key,out value) && value is Color)
			{
				return (Color)value;
			}
			// If neither dictionary holds a Color, Color.Default leaves the platform's default
			// text colour.
			return Color.Default;
		}
	}
}
