/*
 * Builds the staff-side patient view for eClipboard, a partial class whose markup is loaded at
 * runtime. After loading, the named collapsible sections for appointments, allergies and
 * prescriptions are pulled from the loaded tree into fields. Procedure rows are built in code
 * rather than markup, with bindings to each item's fields. Styling for those rows comes from a
 * resource lookup that checks this view before the application.
 */
using PritaVia.Base;
using WeldaNex;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientView : PritaVia.Base.ContentViewBase {
        /// <summary>
        /// The markup must be loaded first, because FindByName only searches elements that loading
        /// has created.
        /// </summary>
        void __InitComponentRuntime() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(PatientView));
            @this=this.FindByName<ContentViewBase>("this");
            _appointmentCollapsableView=this.FindByName<ODCollapsableView>("_appointmentCollapsableView");
            _allergyCollapsableView=this.FindByName<ODCollapsableView>("_allergyCollapsableView");
            _prescriptionCollapsableView=this.FindByName<ODCollapsableView>("_prescriptionCollapsableView");
        }

        ///<summary>Builds one procedure row: the appointment date and time on the left, the procedure description and note on the right.</summary>
        private View CreateProcedureTemplateView() {
            Grid grid=new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            // The fixed 125-unit first column keeps the dates lined up from row to row, and the
            // star column takes the remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            Label labelDateTime=new Label();
            Grid.SetRow(labelDateTime,0);
            Grid.SetColumn(labelDateTime,0);
            // The path "." binds the whole row item, so the converter receives the item itself and
            // formats the date and time from it.
            labelDateTime.SetBinding(Label.TextProperty,new Binding(".",converter:(IValueConverter)GetResource("ApptDateTimeConverter")));
            // The cast unboxes the resource, so it throws if neither dictionary holds
            // "colorLabel", because GetResource then returns null.
            labelDateTime.TextColor=(Color)GetResource("colorLabel");
            labelDateTime.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
            labelDateTime.VerticalOptions=LayoutOptions.CenterAndExpand;
            labelDateTime.HorizontalTextAlignment=TextAlignment.Start;
            labelDateTime.VerticalTextAlignment=TextAlignment.Center;
            grid.Children.Add(labelDateTime);
            Label labelProcedure=new Label();
            Grid.SetRow(labelProcedure,0);
            Grid.SetColumn(labelProcedure,1);
            labelProcedure.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
            labelProcedure.VerticalOptions=LayoutOptions.CenterAndExpand;
            labelProcedure.HorizontalTextAlignment=TextAlignment.Start;
            labelProcedure.TextColor=(Color)GetResource("colorLabel");
            labelProcedure.VerticalTextAlignment=TextAlignment.Center;
            FormattedString formattedString=new FormattedString();
            Span spanDescription=new Span();
            spanDescription.SetBinding(Span.TextProperty,"ProcedureDescription");
            formattedString.Spans.Add(spanDescription);
            // The newline span puts the note on a second line, directly under the description.
            formattedString.Spans.Add(new Span { Text="\n" });
            Span spanNote=new Span();
            spanNote.SetBinding(Span.TextProperty,"Note");
            formattedString.Spans.Add(spanNote);
            labelProcedure.FormattedText=formattedString;
            grid.Children.Add(labelProcedure);
            return grid;
        }

        /// <summary>
        /// The lookup checks this view's Resources first and the application's second, so a local
        /// key overrides an application key with the same name. A key found in neither returns
        /// null.
        /// </summary>
        private object GetResource(string key) {
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return value;
            }
            if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
                return value;
            }
            return null;
        }
    }
}
