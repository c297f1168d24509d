using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff {
	public partial class MedicalInfoPage : PageBase {

		///<summary>Row template for the patient's problems: name, note and status side by side.</summary>
		private DataTemplate CreateDiseaseTemplate() {
			return new DataTemplate(() => {
				// The 2-unit column spacing lets this primary background show between the light
				// labels as column dividers.
				Grid grid=new Grid {
					ColumnSpacing=2,
					BackgroundColor=GetStaticColor("colorPrimary"),
					Padding=new Thickness(0),
					Margin=new Thickness(0),
				};
				// Equal star widths split the row into thirds after spacing, e.g. 300 wide gives
				// (300-4)/3 ≈ 98.7 each.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				// nameof keeps these binding paths in step with renames of DiseaseX properties.
				grid.Children.Add(CreateDiseaseLabel(nameof(DiseaseX.DiseaseName),0));
				grid.Children.Add(CreateDiseaseLabel(nameof(DiseaseX.PatNote),1));
				grid.Children.Add(CreateDiseaseLabel(nameof(DiseaseX.ProbStatus),2));
				ViewCell viewCell=new ViewCell {
					Height=30,
					View=grid,
				};
				return viewCell;
			});
		}

		///<summary>One cell of a problem row, bound to the given property of the problem.</summary>
		private Label CreateDiseaseLabel(string path,int column) {
			Label label=new Label {
				HorizontalTextAlignment=TextAlignment.Start,
				BackgroundColor=GetStaticColor("colorLight"),
				Padding=new Thickness(3),
			};
			Grid.SetColumn(label,column);
			label.SetBinding(Label.TextProperty,path);
			return label;
		}

		///<summary>Looks up a color resource on this page first, then on the application.</summary>
		private Color GetStaticColor(string key) {
			object value;
			// A key holding a non-Color falls through rather than failing the unboxing cast.
			if(Resources!=null && Resources.TryGetValue(key,out value) && value is Color) {
				return (Color)value;
			}
			if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out value) && value is Color) {
				return (Color)value;
			}
			// Missing on both page and application yields the platform default.
			return Color.Default;
		}
	}
}
