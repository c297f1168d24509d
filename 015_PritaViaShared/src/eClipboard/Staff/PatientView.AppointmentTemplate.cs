/*
 * Builds the list-row template for appointments as a two-column grid, with the date and time on
 * the left and the procedure and note text on the right. Styling and the date converter come from
 * resources that GetResource looks up first on this view and then on the application. A missing
 * resource leaves the default colour or drops the converter instead of failing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using WeldaNex;

namespace PritaVia.Shared.eClipboard.Staff
{
    public partial class PatientView : ContentViewBase
    {
        ///<summary>Builds the row shown for each appointment: the date and time on the left, the procedures and the note on the right.</summary>
        private DataTemplate CreateAppointmentItemTemplate()
        {
            // The factory runs for each row the list creates, so every row gets its own grid and
            // labels, and the bindings resolve against that row's appointment.
            return new DataTemplate(() =>
            {
                Grid grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The left column has a fixed width of 125 and the star column takes whatever
                // width remains.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(125) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                Label labelDateTime = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The colour is looked up once and reused for both labels; if the key is absent or
                // holds a non-Color, the labels keep their default colour.
                object colorLabelDark = GetResource("colorLabelDark");
                if (colorLabelDark is Color)
                {
                    labelDateTime.TextColor = (Color)colorLabelDark;
                }
                // The path "." binds the whole appointment object; if the resource is missing or
                // is not an IValueConverter, `as` yields null and the binding runs without a
                // converter.
                labelDateTime.SetBinding(Label.TextProperty, new Binding(".", converter: GetResource("ApptDateTimeConverter") as IValueConverter));
                Grid.SetRow(labelDateTime, 0);
                Grid.SetColumn(labelDateTime, 0);
                grid.Children.Add(labelDateTime);
                Label labelDescription = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                if (colorLabelDark is Color)
                {
                    labelDescription.TextColor = (Color)colorLabelDark;
                }
                FormattedString formattedString = new FormattedString();
                Span spanProcedures = new Span();
                spanProcedures.SetBinding(Span.TextProperty, new Binding("ProcedureDescription"));
                formattedString.Spans.Add(spanProcedures);
                // The literal newline puts the note on a second line, so an empty note still
                // leaves a blank line below the procedures.
                formattedString.Spans.Add(new Span { Text = "\n" });
                Span spanNote = new Span();
                spanNote.SetBinding(Span.TextProperty, new Binding("Note"));
                formattedString.Spans.Add(spanNote);
                labelDescription.FormattedText = formattedString;
                Grid.SetRow(labelDescription, 0);
                Grid.SetColumn(labelDescription, 1);
                grid.Children.Add(labelDescription);
                return grid;
            });
        }

        ///<summary>Looks up a resource on this view first and then on the application.</summary>
        private object GetResource(string key)
        {
            object value;
            // The view's own resources take precedence over application-wide ones with the same
            // key.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Callers handle null through `is` and `as` checks rather than expecting an exception.
            return null;
        }
    }
}
