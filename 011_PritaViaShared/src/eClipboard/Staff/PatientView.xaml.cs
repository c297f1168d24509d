/*
 * Builds, in code, the row template for a staff patient view's appointment list, and looks up
 * styling resources for it. Each row is a one-row grid: a fixed-width date/time cell on the left
 * and a cell with the procedure description and note on the right. Colors and the date converter
 * come from a lookup that checks the view's resources first, then the application's.
 */
using System;
using WeldaNex.eClipboard;
using PritaVia.Base;
using PritaVia.Shared.ViewModels.Staff;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using WeldaNex.eClipboard.ClassesSOAP;
using WeldaNex;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientView : ContentViewBase
    {
        public PatientView()
        {
            // Loads the compiled XAML, which can supply the view-level resources that the lookup
            // checks first.
            InitializeComponent ();
        }

        private DataTemplate CreateAppointmentTemplate()
        {
            // The factory runs each time the template is instantiated, so every row gets its own
            // grid, labels and bindings.
            return new DataTemplate(() =>
            {
                Grid grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // A fixed 125-unit first column keeps date/time values aligned from row to row;
                // the star column gives the remaining width to the procedure text.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(125) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                Label labelDateTime = new Label
                {
                    TextColor = (Color)FindStaticResource("colorLabelDark"),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                // The "." path hands the whole bound item to the converter, so it builds the
                // date/time text from the item rather than from one property.
                labelDateTime.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)FindStaticResource("ApptDateTimeConverter")));
                grid.Children.Add(labelDateTime, 0, 0);
                Label labelProcedure = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = (Color)FindStaticResource("colorLabelDark"),
                    VerticalTextAlignment = TextAlignment.Center,
                };
                FormattedString formattedString = new FormattedString();
                Span spanDescription = new Span();
                spanDescription.SetBinding(Span.TextProperty, "ProcedureDescription");
                formattedString.Spans.Add(spanDescription);
                // The literal newline span puts the bound note on a second line under the
                // description, inside the same label.
                formattedString.Spans.Add(new Span { Text = "\n" });
                Span spanNote = new Span();
                spanNote.SetBinding(Span.TextProperty, "Note");
                formattedString.Spans.Add(spanNote);
                labelProcedure.FormattedText = formattedString;
                grid.Children.Add(labelProcedure, 1, 0);
                return grid;
            });
        }

        /// <summary>
        /// Resources defined on this view win over application-wide ones with the same key; when
        /// neither has the key, the result is null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if(Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if(Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
