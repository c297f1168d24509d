/*
 * Builds a staff-facing Xamarin.Forms view from compiled XAML and supplies a code-built item
 * template for appointment rows. Each row the template produces is a two-column grid: a converted
 * date and time on the left, the procedure description with the note beneath it on the right.
 * Colours and the converter come from GetStaticResource, which searches the view's resources
 * before the application's.
 */
using System;
using PritaVia.Base;
using Newtonsoft.Json;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientView : ContentViewBase {
        public PatientView () {
            // Loads the compiled XAML, which fills this view's Resources, the first dictionary
            // GetStaticResource searches.
            InitializeComponent();
        }

        ///<summary>Row of the appointment list: date and time on the left, procedure description and note on the right.</summary>
        private DataTemplate CreateAppointmentItemTemplate() {
            // The factory runs for each row it creates, so every row gets its own grid, labels and
            // spans, and resources are looked up at that time.
            return new DataTemplate(() => {
                Grid grid=new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
                // A fixed 125-unit date column; the star column takes the rest, so a 400-wide row
                // leaves 275 for the procedure text.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
                Label labelDateTime=new Label {
                    TextColor=(Color)GetStaticResource("colorLabelDark"),
                    FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                    VerticalOptions=LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment=TextAlignment.Start,
                    VerticalTextAlignment=TextAlignment.Center,
                };
                // Path "." passes the whole bound item to the converter rather than one property.
                labelDateTime.SetBinding(Label.TextProperty,new Binding(".",converter:(IValueConverter)GetStaticResource("ApptDateTimeConverter")));
                grid.Children.Add(labelDateTime,0,0);
                Label labelProcedure=new Label {
                    FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                    VerticalOptions=LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment=TextAlignment.Start,
                    TextColor=(Color)GetStaticResource("colorLabelDark"),
                    VerticalTextAlignment=TextAlignment.Center,
                };
                Span spanDescription=new Span();
                spanDescription.SetBinding(Span.TextProperty,"ProcedureDescription");
                Span spanNote=new Span();
                spanNote.SetBinding(Span.TextProperty,"Note");
                FormattedString formattedString=new FormattedString();
                formattedString.Spans.Add(spanDescription);
                // The literal line break puts the note under the description, even when the note
                // is empty.
                formattedString.Spans.Add(new Span { Text="\n" });
                formattedString.Spans.Add(spanNote);
                labelProcedure.FormattedText=formattedString;
                grid.Children.Add(labelProcedure,1,0);
                return grid;
            });
        }

        /// <summary>
        /// A view-level entry wins over an application entry with the same key; null comes back
        /// when neither dictionary has the key.
        /// </summary>
        private object GetStaticResource(string key) {
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return value;
            }
            if(Application.Current!=null && Application.Current.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
                return value;
            }
            return null;
        }
    }
}
