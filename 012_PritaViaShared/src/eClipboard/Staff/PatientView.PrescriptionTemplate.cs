/*
 * Builds a prescription row in code: a fixed-width start-date cell beside a label joining drug
 * name and dispense amount. The values come from bindings on RxDateStart, DrugName and
 * DispenseAmount, read from whatever binding context the row gets. Colors and the date converter
 * are looked up through FindResource, so a missing key throws while the row is being built.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
    public partial class PatientView : PritaVia.Base.ContentViewBase {
        private sealed partial class PrescriptionTemplate {
            internal object LoadDataTemplate() {
                Grid gridPrescription = new Grid();
                gridPrescription.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The fixed 125-unit first column keeps the date cells the same width in every
                // row, while the star column takes the remaining space for the drug text.
                gridPrescription.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(125) });
                gridPrescription.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                Label labelDateStart = new Label();
                Grid.SetRow(labelDateStart, 0);
                Grid.SetColumn(labelDateStart, 0);
                // The converter is fetched once when the row is built and applied to every
                // RxDateStart value the binding delivers.
                labelDateStart.SetBinding(Label.TextProperty, new Binding("RxDateStart", converter: (IValueConverter)FindResource("ToShortDateConverter")));
                labelDateStart.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                labelDateStart.TextColor = (Color)FindResource("colorLabelDark");
                labelDateStart.HorizontalTextAlignment = TextAlignment.Start;
                labelDateStart.VerticalTextAlignment = TextAlignment.Center;
                gridPrescription.Children.Add(labelDateStart);
                Label labelDrug = new Label();
                Grid.SetRow(labelDrug, 0);
                Grid.SetColumn(labelDrug, 1);
                labelDrug.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                labelDrug.TextColor = (Color)FindResource("colorLabelDark");
                labelDrug.HorizontalTextAlignment = TextAlignment.Start;
                labelDrug.VerticalTextAlignment = TextAlignment.Center;
                // Three spans share one label so the text wraps as a single line of prose; for
                // example, DrugName "X" and DispenseAmount "30" render as "X, 30".
                FormattedString formattedDrug = new FormattedString();
                Span spanDrugName = new Span();
                spanDrugName.SetBinding(Span.TextProperty, new Binding("DrugName"));
                spanDrugName.TextColor = (Color)FindResource("colorLabelDark");
                formattedDrug.Spans.Add(spanDrugName);
                Span spanSeparator = new Span();
                spanSeparator.Text = ", ";
                spanSeparator.TextColor = (Color)FindResource("colorLabelDark");
                formattedDrug.Spans.Add(spanSeparator);
                Span spanDispenseAmount = new Span();
                spanDispenseAmount.SetBinding(Span.TextProperty, new Binding("DispenseAmount"));
                spanDispenseAmount.TextColor = (Color)FindResource("colorLabelDark");
                formattedDrug.Spans.Add(spanDispenseAmount);
                labelDrug.FormattedText = formattedDrug;
                gridPrescription.Children.Add(labelDrug);
                return gridPrescription;
            }

            private object FindResource(string key) {
                // Entries are checked in parentValues order and the first VisualElement whose
                // Resources holds the key wins, ahead of application resources.
                foreach (object parent in parentValues) {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value)) {
                        return value;
                    }
                }
                // Application.Current and its Resources are null-checked before use.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue)) {
                    return appValue;
                }
                // A missing key throws instead of returning null, so callers' casts never receive
                // null for an absent resource.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
