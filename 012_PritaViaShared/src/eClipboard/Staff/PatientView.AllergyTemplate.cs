/*
 * Shows a staff-side patient screen whose bindings read from the global current patient, and
 * builds a row template for allergy entries. The template lays out each allergy in a two-column
 * grid and takes its colors from view resources, falling back to application resources.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientView : ContentViewBase
	{
		public PatientView()
		{
			InitializeComponent();
			// The patient is read once, when the view is constructed, so replacing
			// Global.CurrentPatient later does not rebind this view.
			BindingContext = Global.CurrentPatient;
		}

		///<summary>Row layout for one allergy: its description on the left and its reaction on the right.</summary>
		private DataTemplate CreateAllergyTemplate()
		{
			// The factory runs once per item, so every row gets its own grid, labels and spans.
			return new DataTemplate(() =>
			{
				Grid grid = new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// The description column is fixed at 125 units, and the star column gets all
				// remaining width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(125) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				Label labelDescription = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					TextColor = GetColorResource("colorLabelDark"),
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center
				};
				labelDescription.SetBinding(Label.TextProperty, "AllergyDefDescription");
				grid.Children.Add(labelDescription, 0, 0);
				Label labelReaction = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					TextColor = GetColorResource("colorLabelDark"),
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center
				};
				// Only the second span is bound, so a null Reaction still shows the "Reaction: "
				// caption.
				Span spanReactionCaption = new Span
				{
					Text = "Reaction: ",
					TextColor = GetColorResource("colorLabelDark")
				};
				Span spanReaction = new Span
				{
					TextColor = GetColorResource("colorLabelDark")
				};
				spanReaction.SetBinding(Span.TextProperty, "Reaction");
				FormattedString formattedReaction = new FormattedString();
				formattedReaction.Spans.Add(spanReactionCaption);
				formattedReaction.Spans.Add(spanReaction);
				labelReaction.FormattedText = formattedReaction;
				grid.Children.Add(labelReaction, 1, 0);
				return grid;
			});
		}

		///<summary>Looks up a color resource in this view's resources first, then in the application's resources.</summary>
		private Color GetColorResource(string key)
		{
			// The cast throws if the local entry is not a Color.
			if (Resources != null && Resources.TryGetValue(key, out object value))
			{
				return (Color)value;
			}
			// A key missing from both dictionaries makes this indexer throw.
			return (Color)Application.Current.Resources[key];
		}
	}
}
