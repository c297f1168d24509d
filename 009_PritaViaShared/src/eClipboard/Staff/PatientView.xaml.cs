/*
 * Builds, in code, a one-row, two-column grid that shows a start date beside a drug name and
 * dispense amount, all bound to properties of the grid's binding context. Colors and the date
 * converter come from GetStaticResource, which checks this view's resources before the
 * application's.
 */
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
	public partial class PatientView : ContentViewBase
	{
		/// <summary>
		/// Each call builds a new Grid. The bindings have no Source, so they resolve against
		/// whatever BindingContext the grid later receives.
		/// </summary>
		private object LoadDataTemplate()
		{
			// The first column is fixed at 125 units for the date, and the second takes all
			// remaining width.
			Grid grid=new Grid
			{
				RowDefinitions = {
					new RowDefinition {Height = GridLength.Auto},
				},
				ColumnDefinitions = {
					new ColumnDefinition {Width=125},
					new ColumnDefinition {Width=GridLength.Star}
				}
			};
			Label labelDate=new Label{
				FontSize = Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				TextColor=(Color)GetStaticResource("colorLabelDark"),
				HorizontalTextAlignment=TextAlignment.Start,
				VerticalTextAlignment=TextAlignment.Center
			};
			labelDate.SetBinding(Label.TextProperty,new Binding{ Path="RxDateStart" , Converter=(IValueConverter)GetStaticResource("ToShortDateConverter") });
			grid.Children.Add(labelDate,0,0);
			Span spanDrugName=new Span{TextColor=(Color)GetStaticResource("colorLabelDark")};
			spanDrugName.SetBinding(Span.TextProperty,new Binding{ Path="DrugName" });
			Span spanDispenseAmount=new Span{TextColor=(Color)GetStaticResource("colorLabelDark")};
			spanDispenseAmount.SetBinding(Span.TextProperty,new Binding{ Path="DispenseAmount" });
			// The spans render as "DrugName, DispenseAmount", for example "Amoxicillin, 30".
			Label labelDrug=new Label{
				FontSize = Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				TextColor=(Color)GetStaticResource("colorLabelDark"),
				HorizontalTextAlignment=TextAlignment.Start,
				VerticalTextAlignment=TextAlignment.Center ,
				FormattedText = new FormattedString{ Spans = {
					spanDrugName,
					new Span{Text=", "  ,TextColor=(Color)GetStaticResource("colorLabelDark")},
					spanDispenseAmount,
				}}
			};
			grid.Children.Add(labelDrug,1,0);
			return grid;
		}

		/// <summary>
		/// Keys in the view's own Resources take precedence. Otherwise it falls back to
		/// Application.Current.Resources, whose indexer throws when the key exists in neither.
		/// </summary>
		private object GetStaticResource(string key)
		{
			if(Resources.TryGetValue(key,out object value)) {
				return value;
			}
			return Application.Current.Resources[key];
		}
	}
}
