/*
 * Supplies the allergy list with a row template whose factory builds one cell per row. Each row is
 * a three-column grid of equal widths. The grid's primary colour shows through the two-unit column
 * spacing as divider lines between the light-coloured labels. Each label's text comes from the
 * row's bound allergy item.
 */
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
	public partial class MedicalInfoPage : PritaVia.Base.PageBase
	{
		///<summary>Builds the row template for the allergy list: description, reaction and active status.</summary>
		private DataTemplate CreateAllergyTemplate() {
			// The lambda is a factory rather than a single cell: each call returns a fresh
			// ViewCell, so rows never share views.
			return new DataTemplate(() => {
				ViewCell viewCell=new ViewCell();
				viewCell.Height=30;
				Grid grid=new Grid {
					ColumnSpacing=2,
					BackgroundColor=GetColorResource("colorPrimary"),
					Padding=new Thickness(0),
					Margin=new Thickness(0)
				};
				// Three star columns of weight 1 split the row into thirds; a 300-unit row gives
				// each column (300-2*2)/3, about 98.7 units.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				Label labelDescription=new Label();
				Grid.SetColumn(labelDescription,0);
				// nameof ties these bindings to the AllergyX property names, so a rename keeps
				// them in step; the IsActive bindings below are plain strings and would not follow
				// a rename.
				labelDescription.SetBinding(Label.TextProperty,nameof(AllergyX.AllergyDefDescription));
				labelDescription.HorizontalTextAlignment=TextAlignment.Start;
				labelDescription.BackgroundColor=GetColorResource("colorLight");
				labelDescription.Padding=new Thickness(3);
				grid.Children.Add(labelDescription);
				Label labelReaction=new Label();
				Grid.SetColumn(labelReaction,1);
				labelReaction.SetBinding(Label.TextProperty,nameof(AllergyX.Reaction));
				labelReaction.HorizontalTextAlignment=TextAlignment.Start;
				labelReaction.BackgroundColor=GetColorResource("colorLight");
				labelReaction.Padding=new Thickness(3);
				grid.Children.Add(labelReaction);
				Label labelStatus=new Label();
				Grid.SetColumn(labelStatus,2);
				labelStatus.HorizontalTextAlignment=TextAlignment.Start;
				labelStatus.BackgroundColor=GetColorResource("colorLight");
				labelStatus.Padding=new Thickness(3);
				// The status label has no text binding of its own; only these two triggers set its
				// text, so it stays blank when IsActive matches neither value.
				DataTrigger triggerInactive=new DataTrigger(typeof(Label));
				triggerInactive.Binding=new Binding("IsActive");
				triggerInactive.Value="false";
				triggerInactive.Setters.Add(new Setter { Property=Label.TextProperty,Value="Inactive" });
				labelStatus.Triggers.Add(triggerInactive);
				DataTrigger triggerActive=new DataTrigger(typeof(Label));
				triggerActive.Binding=new Binding("IsActive");
				triggerActive.Value="true";
				triggerActive.Setters.Add(new Setter { Property=Label.TextProperty,Value="Active" });
				labelStatus.Triggers.Add(triggerActive);
				grid.Children.Add(labelStatus);
				viewCell.View=grid;
				return viewCell;
			});
		}
	}
}
