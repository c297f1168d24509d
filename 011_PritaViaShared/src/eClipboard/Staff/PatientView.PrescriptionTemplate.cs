/*
 * Builds the item template for a list of prescriptions and resolves the colors and the date
 * converter it needs by key. Each row is a one-row grid: a fixed-width column shows the bound
 * start date, and a star column shows the drug name and dispense amount joined in one label.
 * GetStaticResource checks this view's resources first and then the application's.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using WeldaNex;
using Xamarin.Essentials;
namespace PritaVia.Shared.eClipboard.Staff
{
    public partial class PatientView : ContentViewBase
    {
        ///<summary>Template for one prescription row: the start date, then the drug name and the dispense amount.</summary>
        private DataTemplate CreatePrescriptionTemplate()
        {
            // The factory runs once per displayed row, so each row gets its own grid and labels,
            // bound to that item's RxDateStart, DrugName and DispenseAmount.
            return new DataTemplate(() =>
            {
                Grid grid=new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
                // A fixed 125-unit width keeps the dates lined up from row to row, while the star
                // column takes the rest of the width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
                Label labelDateStart=new Label();
                Grid.SetRow(labelDateStart,0);
                Grid.SetColumn(labelDateStart,0);
                // If the converter key is not found, the cast yields null and the binding applies
                // no conversion.
                labelDateStart.SetBinding(Label.TextProperty,new Binding("RxDateStart",converter:(IValueConverter)GetStaticResource("ToShortDateConverter")));
                labelDateStart.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
                // The color key must resolve, because unboxing a null result to Color throws.
                labelDateStart.TextColor=(Color)GetStaticResource("colorLabelDark");
                labelDateStart.HorizontalTextAlignment=TextAlignment.Start;
                labelDateStart.VerticalTextAlignment=TextAlignment.Center;
                grid.Children.Add(labelDateStart);
                Label labelDrug=new Label();
                Grid.SetRow(labelDrug,0);
                Grid.SetColumn(labelDrug,1);
                labelDrug.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
                labelDrug.TextColor=(Color)GetStaticResource("colorLabelDark");
                labelDrug.HorizontalTextAlignment=TextAlignment.Start;
                labelDrug.VerticalTextAlignment=TextAlignment.Center;
                // Spans let one label show "name, amount". The literal ", " appears even when the
                // amount is empty.
                FormattedString formattedString=new FormattedString();
                Span spanDrugName=new Span();
                spanDrugName.SetBinding(Span.TextProperty,new Binding("DrugName"));
                spanDrugName.TextColor=(Color)GetStaticResource("colorLabelDark");
                formattedString.Spans.Add(spanDrugName);
                Span spanSeparator=new Span { Text=", " };
                spanSeparator.TextColor=(Color)GetStaticResource("colorLabelDark");
                formattedString.Spans.Add(spanSeparator);
                Span spanDispenseAmount=new Span();
                spanDispenseAmount.SetBinding(Span.TextProperty,new Binding("DispenseAmount"));
                spanDispenseAmount.TextColor=(Color)GetStaticResource("colorLabelDark");
                formattedString.Spans.Add(spanDispenseAmount);
                labelDrug.FormattedText=formattedString;
                grid.Children.Add(labelDrug);
                return grid;
            });
        }

        ///<summary>Looks up a resource by key in this view and then in the application, the way a static resource is resolved.</summary>
        private object GetStaticResource(string key)
        {
            // The view's own dictionary is checked first, so a key defined here overrides one with
            // the same name in the application.
            if(Resources!=null && Resources.TryGetValue(key,out object value))
            {
                return value;
            }
            // The null-conditional check covers the case where no Application is running.
            if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out value))
            {
                return value;
            }
            // A key that is found in neither dictionary returns null.
            return null;
        }
    }
}
