/*
 * Supplies the staff patient view's constructor, a row template for an allergy list and a color
 * lookup used by that template. The constructor builds the XAML-defined content, then copies the
 * in-office check-in state from AppData. Each row the template builds is a two-column grid whose
 * labels bind to the item's AllergyDefDescription and Reaction values. Every label and span is
 * colored with the same colorLabelDark resource, looked up through GetColorResource.
 */
using LannoNo;
using AldaNor;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using PritaVia.Shared.eClipboard.Patient;
using SignaturePad.Forms;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientView : ContentViewBase  {

        
        public PatientView() {
            InitializeComponent();
            this.InOfficeCheckInState = AppData.InOfficeCheckInState;
        }

        ///<summary>Row template for a single allergy: its description and its reaction.</summary>
        private DataTemplate CreateAllergyTemplate() {
            // The factory lambda runs once for each row that gets created, so every row gets its
            // own grid and labels, and the bindings resolve against that row's item.
            return new DataTemplate(() => {
                Grid grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The first column is a fixed 125 units wide, so descriptions line up across rows.
                // The star column takes the remaining width for the reaction.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(125) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Label labelDescription = new Label();
                Grid.SetRow(labelDescription, 0);
                Grid.SetColumn(labelDescription, 0);
                labelDescription.SetBinding(Label.TextProperty, "AllergyDefDescription");
                labelDescription.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                labelDescription.TextColor = GetColorResource("colorLabelDark");
                labelDescription.HorizontalTextAlignment = TextAlignment.Start;
                labelDescription.VerticalTextAlignment = TextAlignment.Center;
                grid.Children.Add(labelDescription);
                Label labelReaction = new Label();
                Grid.SetRow(labelReaction, 0);
                Grid.SetColumn(labelReaction, 1);
                labelReaction.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                labelReaction.TextColor = GetColorResource("colorLabelDark");
                labelReaction.HorizontalTextAlignment = TextAlignment.Start;
                labelReaction.VerticalTextAlignment = TextAlignment.Center;
                // A fixed caption span comes before the bound span, so an item whose Reaction is
                // "Hives" shows "Reaction: Hives". An empty Reaction still shows the caption.
                FormattedString formattedReaction = new FormattedString();
                Span spanCaption = new Span { Text = "Reaction: " };
                spanCaption.TextColor = GetColorResource("colorLabelDark");
                formattedReaction.Spans.Add(spanCaption);
                Span spanReaction = new Span();
                spanReaction.SetBinding(Span.TextProperty, "Reaction");
                spanReaction.TextColor = GetColorResource("colorLabelDark");
                formattedReaction.Spans.Add(spanReaction);
                labelReaction.FormattedText = formattedReaction;
                grid.Children.Add(labelReaction);
                return grid;
            });
        }

        ///<summary>Looks up a color resource on this view first, then on the application.</summary>
        private Color GetColorResource(string key) {
            // This view's own dictionary is checked first, so a local key overrides the
            // application-level value with the same name.
            if(Resources != null && Resources.TryGetValue(key, out object value)) {
                // The cast throws if the stored resource is not a Color.
                return (Color)value;
            }
            // If neither dictionary has the key, the indexer throws rather than returning a
            // default color.
            return (Color)Application.Current.Resources[key];
        }
    }
}
