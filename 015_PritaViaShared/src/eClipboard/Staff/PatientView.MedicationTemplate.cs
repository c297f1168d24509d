/*
 * Builds the item template for the patient's medication list and the resource lookup it depends
 * on. Each row is a one-row, two-column grid: the start date, formatted by a converter, and a
 * single label combining drug name, a separator and dispense amount. Colors and the converter come
 * from the lookup, which tries the view's resources before the application's.
 */
using System;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using FFImageLoading.Forms;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff {
	public partial class PatientView : ContentViewBase {
		///<summary>Template for one row of the medication list: start date in the first column, drug name and dispense amount in the second.</summary>
		private DataTemplate GetMedicationTemplate() {
			// The factory runs once for each row the list creates, so every row gets its own grid
			// and bindings, resolved against that row's item.
			return new DataTemplate(() => {
				Grid grid=new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
				// The date column is fixed at 125 units; the star column takes all remaining
				// width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				double fontSizeMedium=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
				Label labelDateStart=new Label();
				// If the key is found in neither dictionary, this is null, and the binding then
				// shows the date unconverted.
				IValueConverter converterShortDate=(IValueConverter)GetMedicationStaticResource("ToShortDateConverter");
				labelDateStart.SetBinding(Label.TextProperty,new Binding("RxDateStart",converter:converterShortDate));
				labelDateStart.FontSize=fontSizeMedium;
				labelDateStart.TextColor=(Color)GetMedicationStaticResource("colorLabelDark");
				labelDateStart.HorizontalTextAlignment=TextAlignment.Start;
				labelDateStart.VerticalTextAlignment=TextAlignment.Center;
				grid.Children.Add(labelDateStart,0,0);
				Label labelDrug=new Label();
				labelDrug.FontSize=fontSizeMedium;
				labelDrug.TextColor=(Color)GetMedicationStaticResource("colorLabelDark");
				labelDrug.HorizontalTextAlignment=TextAlignment.Start;
				labelDrug.VerticalTextAlignment=TextAlignment.Center;
				FormattedString formattedDrug=new FormattedString();
				Span spanDrugName=new Span();
				spanDrugName.SetBinding(Span.TextProperty,"DrugName");
				spanDrugName.TextColor=(Color)GetMedicationStaticResource("colorLabelDark");
				formattedDrug.Spans.Add(spanDrugName);
				Span spanSeparator=new Span();
				// The separator is literal, so it appears even when a bound value is empty, giving
				// e.g. ", 30".
				spanSeparator.Text=", ";
				spanSeparator.TextColor=(Color)GetMedicationStaticResource("colorLabelDark");
				formattedDrug.Spans.Add(spanSeparator);
				Span spanDispenseAmount=new Span();
				spanDispenseAmount.SetBinding(Span.TextProperty,"DispenseAmount");
				spanDispenseAmount.TextColor=(Color)GetMedicationStaticResource("colorLabelDark");
				formattedDrug.Spans.Add(spanDispenseAmount);
				labelDrug.FormattedText=formattedDrug;
				grid.Children.Add(labelDrug,1,0);
				return grid;
			});
		}

		///<summary>Looks up a resource in this view's resources first, then in the application's resources.</summary>
		private object GetMedicationStaticResource(string key) {
			// A view may have no dictionary of its own, so a null one falls through to the
			// application's resources.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			// If the application lacks the key too, TryGetValue leaves value null, and null is
			// returned.
			Application.Current.Resources.TryGetValue(key,out value);
			return value;
		}
	}
}
