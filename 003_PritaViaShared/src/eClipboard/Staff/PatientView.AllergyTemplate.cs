/*
 * Builds the row layout used to show one allergy in the staff patient view, and finds the colors
 * it uses. Each row is a two-column grid: a description label on the left and a reaction label on
 * the right. Both labels are bound to the row's item. Text color comes from GetResourceColor,
 * which checks this view's resources, then the application's, then falls back to the default
 * color.
 */
using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CodeBase;
using PritaVia.Base;
	
namespace PritaVia.Shared.eClipboard.Staff
{
	public partial class PatientView : PritaVia.Base.ContentViewBase
	{
		///<summary>Builds the row layout for one allergy: its description on the left and its reaction on the right.</summary>
		private DataTemplate CreateAllergyTemplate() {
			// The factory runs once for each row the template creates, so every row gets its own
			// grid, labels and color lookup.
			return new DataTemplate(() => {
				Grid gridAllergy=new Grid();
				gridAllergy.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
				// The fixed 125-unit column lines up the reactions across rows, and the star
				// column takes the remaining width.
				gridAllergy.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
				gridAllergy.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
				Color colorLabel=GetResourceColor("colorLabel");
				Label labelDescription=new Label {
					FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
					TextColor=colorLabel,
					HorizontalTextAlignment=TextAlignment.Start,
					VerticalTextAlignment=TextAlignment.Center,
				};
				labelDescription.SetBinding(Label.TextProperty,"AllergyDefDescription");
				gridAllergy.Children.Add(labelDescription,0,0);
				Label labelReaction=new Label {
					FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
					TextColor=colorLabel,
					HorizontalTextAlignment=TextAlignment.Start,
					VerticalTextAlignment=TextAlignment.Center,
				};
				// Because the caption and the value are separate spans, only the value is bound
				// and the caption text stays fixed.
				FormattedString formattedReaction=new FormattedString();
				Span spanReactionCaption=new Span {
					Text="Reaction: ",
					TextColor=colorLabel,
				};
				formattedReaction.Spans.Add(spanReactionCaption);
				Span spanReaction=new Span {
					TextColor=colorLabel,
				};
				spanReaction.SetBinding(Span.TextProperty,"Reaction");
				formattedReaction.Spans.Add(spanReaction);
				labelReaction.FormattedText=formattedReaction;
				gridAllergy.Children.Add(labelReaction,1,0);
				return gridAllergy;
			});
		}

		///<summary>Looks a color up in this view's resources first, then in the application's resources.</summary>
		private Color GetResourceColor(string key) {
			// View resources are checked first, so a color defined on this view takes the place of
			// one with the same key in the application.
			if(Resources!=null && Resources.TryGetValue(key,out object value) && value is Color colorLocal) {
				return colorLocal;
			}
			if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out object valueApp) && valueApp is Color colorApp) {
				return colorApp;
			}
			// Returned when the key is missing in both places or its value is not a Color.
			return Color.Default;
		}
	}
}
