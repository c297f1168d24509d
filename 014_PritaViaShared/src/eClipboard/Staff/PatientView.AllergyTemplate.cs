/*
 * Builds the row layout for the patient view's allergy list. The template calls the row factory
 * once per item, and each row's labels bind to the item's description and reaction. Colors are
 * looked up in the view's own resources first, then the application's.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
    public partial class PatientView : ContentViewBase {
        ///<summary>Template for one row of the patient's allergy list.</summary>
        private DataTemplate CreateAllergyTemplate() {
            // Passing the factory method rather than a built grid means each list item gets its
            // own controls. The bindings resolve against whichever item becomes that row's
            // BindingContext.
            return new DataTemplate(CreateAllergyRow);
        }

        ///<summary>Shows the allergy's description beside its reaction.</summary>
        private object CreateAllergyRow() {
            Grid grid=new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            // The fixed 125-unit first column keeps descriptions aligned from row to row, while
            // the reaction column takes whatever width is left.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            Color colorLabelDark=GetResourceColor("colorLabelDark");
            double fontSizeMedium=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
            Label labelDescription=new Label {
                FontSize=fontSizeMedium,
                TextColor=colorLabelDark,
                HorizontalTextAlignment=TextAlignment.Start,
                VerticalTextAlignment=TextAlignment.Center
            };
            Grid.SetRow(labelDescription,0);
            Grid.SetColumn(labelDescription,0);
            labelDescription.SetBinding(Label.TextProperty,"AllergyDefDescription");
            grid.Children.Add(labelDescription);
            Label labelReaction=new Label {
                FontSize=fontSizeMedium,
                TextColor=colorLabelDark,
                HorizontalTextAlignment=TextAlignment.Start,
                VerticalTextAlignment=TextAlignment.Center
            };
            Grid.SetRow(labelReaction,0);
            Grid.SetColumn(labelReaction,1);
            FormattedString formattedString=new FormattedString();
            formattedString.Spans.Add(new Span { Text="Reaction: ",TextColor=colorLabelDark });
            Span spanReaction=new Span { TextColor=colorLabelDark };
            // Only this span is bound, so the "Reaction: " prefix stays constant and only the
            // value after it changes per item.
            spanReaction.SetBinding(Span.TextProperty,"Reaction");
            formattedString.Spans.Add(spanReaction);
            labelReaction.FormattedText=formattedString;
            grid.Children.Add(labelReaction);
            return grid;
        }

        ///<summary>Looks up a color resource on this view first, then on the application.</summary>
        private Color GetResourceColor(string key) {
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return (Color)value;
            }
            // If the key is in neither dictionary, this indexer throws instead of returning a
            // default color.
            return (Color)Application.Current.Resources[key];
        }
    }
}
