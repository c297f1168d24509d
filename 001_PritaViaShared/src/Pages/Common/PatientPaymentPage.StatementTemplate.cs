/*
 * Builds, in code, the statement view of the patient payment page: a row of three currency totals,
 * an Open Statement button and a note section. LoadStatementTemplate assembles the layout and
 * calls CreateTotalColumn once for each total. Both methods take their colors and the note
 * converter from GetStaticResource. The labels use TemplateBinding, so their paths resolve against
 * the templated parent's BindingContext, while the button's command is bound to this page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.Forms;
using WeldaNex;
using PritaVia.Shared.Services;
using Rg.Plugins.Popup.Extensions;

namespace PritaVia.Shared.Pages.Common {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PageBase {

        ///<summary>Builds the statement view: balance totals, a button to open the statement and the statement note.</summary>
        private View LoadStatementTemplate() {
            StackLayout stackTemplate=new StackLayout { Orientation=StackOrientation.Vertical };
            StackLayout stackTotals=new StackLayout { Orientation=StackOrientation.Horizontal };
            // Each column fills and expands, so the three totals share the row's width.
            stackTotals.Children.Add(CreateTotalColumn("Balance","BindingContext.RowStatement.BalTotal"));
            stackTotals.Children.Add(CreateTotalColumn("Insurance Est.","BindingContext.RowStatement.InsEst"));
            stackTotals.Children.Add(CreateTotalColumn("Patient Bal. Est.","BindingContext.RowStatement.BalanceEst"));
            stackTemplate.Children.Add(stackTotals);
            Button butOpenStatement=new Button {
                Text="Open Statement",
                Margin=new Thickness(15),
            };
            // The parameter is the templated parent's BindingContext, so OpenStatement receives
            // the item this template is showing rather than the page's context.
            butOpenStatement.SetBinding(Button.CommandParameterProperty,new TemplateBinding("BindingContext"));
            // The source is this page, so the path resolves against the page's own BindingContext:
            // OpenStatement must exist there, not on the row item.
            butOpenStatement.SetBinding(Button.CommandProperty,new Binding("BindingContext.OpenStatement",source:this));
            stackTemplate.Children.Add(butOpenStatement);
            StackLayout stackNote=new StackLayout();
            // The converter is fetched once and shared by both note bindings. The cast fails if
            // the resource under this key is not an IValueConverter.
            IValueConverter converterNotEmpty=(IValueConverter)GetStaticResource("StringIsNotNullOrEmptyConverter");
            Label labelNoteTitle=new Label {
                Text="Note:",
                HorizontalOptions=LayoutOptions.FillAndExpand,
                FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                FontAttributes=FontAttributes.Bold,
                VerticalTextAlignment=TextAlignment.Start,
                HorizontalTextAlignment=TextAlignment.Start,
                TextColor=(Color)GetStaticResource("colorLabelDark"),
            };
            // The title and the note text bind IsVisible to the same path through the same
            // converter, so they always show or hide together.
            labelNoteTitle.SetBinding(VisualElement.IsVisibleProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",converter:converterNotEmpty));
            stackNote.Children.Add(labelNoteTitle);
            Label labelNote=new Label {
                HorizontalOptions=LayoutOptions.FillAndExpand,
                FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                VerticalTextAlignment=TextAlignment.Start,
                HorizontalTextAlignment=TextAlignment.Start,
                TextColor=(Color)GetStaticResource("colorLabelDark"),
            };
            labelNote.SetBinding(Label.TextProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote"));
            labelNote.SetBinding(VisualElement.IsVisibleProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",converter:converterNotEmpty));
            stackNote.Children.Add(labelNote);
            stackTemplate.Children.Add(stackNote);
            return stackTemplate;
        }

        ///<summary>A column with a bold title above a currency amount bound to the given path.</summary>
        private StackLayout CreateTotalColumn(string title,string path) {
            StackLayout stackColumn=new StackLayout {
                Orientation=StackOrientation.Vertical,
                HorizontalOptions=LayoutOptions.FillAndExpand,
            };
            Label labelTitle=new Label {
                Text=title,
                HorizontalOptions=LayoutOptions.FillAndExpand,
                FontAttributes=FontAttributes.Bold,
                FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Center,
                TextColor=(Color)GetStaticResource("colorLabelDark"),
            };
            stackColumn.Children.Add(labelTitle);
            Label labelAmount=new Label {
                HorizontalOptions=LayoutOptions.FillAndExpand,
                FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Center,
                TextColor=(Color)GetStaticResource("colorLabelDark"),
            };
            // The "{0:C}" format renders the bound number as currency in the current culture. For
            // example, 12.5 shows as $12.50 under en-US.
            labelAmount.SetBinding(Label.TextProperty,new TemplateBinding(path,stringFormat:"{0:C}"));
            stackColumn.Children.Add(labelAmount);
            return stackColumn;
        }

        ///<summary>Looks up a resource in this page first, then in the application.</summary>
        private object GetStaticResource(string key) {
            // A key defined on the page takes precedence over one with the same name in the
            // application. A null page dictionary falls straight through to the application
            // lookup.
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return value;
            }
            // This fallback depends on Application.Current being set when the template is built.
            return Application.Current.Resources[key];
        }
    }
}
