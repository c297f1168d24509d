/*
 * Builds the row shown for each prescription in a list: a one-row grid with a 125-unit date column
 * and a star column whose single label holds the drug name, a separator and the dispense amount as
 * spans. Colors and the date converter come from GetStaticResource, which checks this view's own
 * resources before the application's. Each row's controls bind to that item's RxDateStart,
 * DrugName and DispenseAmount.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using EventArgs = System.EventArgs;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PritaVia.Base;
using Rectangle = Xamarin.Forms.Rectangle;

namespace PritaVia.Shared.eClipboard.Staff {
    public partial class PatientView : ContentViewBase {
        ///<summary>Row template for a prescription: the start date in a fixed-width column, then the drug name and dispense amount.</summary>
        private DataTemplate CreatePrescriptionTemplate() {
            // The factory runs once for each item the list realizes, so every row gets its own
            // grid and labels, and bindings resolve against that row's item.
            return new DataTemplate(() => {
                Grid gridPrescription=new Grid();
                gridPrescription.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
                // The fixed width keeps dates aligned from row to row, while the star column takes
                // whatever width is left for the drug text.
                gridPrescription.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
                gridPrescription.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
                Label labelDate=new Label();
                Grid.SetRow(labelDate,0);
                Grid.SetColumn(labelDate,0);
                // The resource found under this key must be an IValueConverter, or the cast fails
                // when the template is built.
                labelDate.SetBinding(Label.TextProperty,new Binding("RxDateStart",converter:(IValueConverter)GetStaticResource("ToShortDateConverter")));
                labelDate.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
                labelDate.TextColor=(Color)GetStaticResource("colorLabelDark");
                labelDate.HorizontalTextAlignment=TextAlignment.Start;
                labelDate.VerticalTextAlignment=TextAlignment.Center;
                gridPrescription.Children.Add(labelDate);
                Label labelDrug=new Label();
                Grid.SetRow(labelDrug,0);
                Grid.SetColumn(labelDrug,1);
                labelDrug.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
                labelDrug.TextColor=(Color)GetStaticResource("colorLabelDark");
                labelDrug.HorizontalTextAlignment=TextAlignment.Start;
                labelDrug.VerticalTextAlignment=TextAlignment.Center;
                // Spans inside one label let the name, separator and amount wrap as one text; the
                // ", " is fixed, so it shows even when the amount is empty.
                FormattedString formattedString=new FormattedString();
                Span spanDrugName=new Span();
                spanDrugName.SetBinding(Span.TextProperty,"DrugName");
                spanDrugName.TextColor=(Color)GetStaticResource("colorLabelDark");
                formattedString.Spans.Add(spanDrugName);
                Span spanSeparator=new Span();
                spanSeparator.Text=", ";
                spanSeparator.TextColor=(Color)GetStaticResource("colorLabelDark");
                formattedString.Spans.Add(spanSeparator);
                Span spanDispenseAmount=new Span();
                spanDispenseAmount.SetBinding(Span.TextProperty,"DispenseAmount");
                spanDispenseAmount.TextColor=(Color)GetStaticResource("colorLabelDark");
                formattedString.Spans.Add(spanDispenseAmount);
                labelDrug.FormattedText=formattedString;
                gridPrescription.Children.Add(labelDrug);
                return gridPrescription;
            });
        }

        ///<summary>Looks up a resource in this view's resources first, then in the application's resources.</summary>
        private object GetStaticResource(string key) {
            // Resources may be null when the view defines none, and a local entry overrides an
            // application entry with the same key.
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return value;
            }
            // A key found in neither dictionary makes this indexer throw rather than return null.
            return Application.Current.Resources[key];
        }
    }
}
