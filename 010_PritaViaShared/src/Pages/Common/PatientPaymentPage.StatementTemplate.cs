/*
 * Builds in code the view for a statement summary that sits inside a control template: three
 * currency totals side by side, an Open Statement button and a note shown only when note text
 * exists. Displayed values use TemplateBinding, so they read the templated parent's
 * BindingContext, while the button's command comes from the page's own BindingContext. Colors and
 * the visibility converter are looked up by key, first in the page's resources and then in the
 * application's.
 */
using PritaVia.Base;
using PritaVia.Shared.ViewModels;
using PritaVia.Shared.ViewModels.Common;

namespace PritaVia.Shared.Pages.Common
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlFilePathAttribute("Pages\\Common\\PatientPayment\\PatientPaymentPage.xaml")]
    public partial class PatientPaymentPage : PageBase
    {
        ///<summary>Builds the statement summary: the three totals, the button that opens the statement and the statement note.</summary>
        private View LoadStatementTemplate()
        {
            StackLayout stackLayoutMain = new StackLayout { Orientation = StackOrientation.Vertical };
            StackLayout stackLayoutTotals = new StackLayout { Orientation = StackOrientation.Horizontal };
            // Each column fills and expands horizontally, so the three totals share the row's
            // width.
            stackLayoutTotals.Children.Add(CreateTotalColumn("Balance", "BindingContext.RowStatement.BalTotal"));
            stackLayoutTotals.Children.Add(CreateTotalColumn("Insurance Est.", "BindingContext.RowStatement.InsEst"));
            stackLayoutTotals.Children.Add(CreateTotalColumn("Patient Bal. Est.", "BindingContext.RowStatement.BalanceEst"));
            stackLayoutMain.Children.Add(stackLayoutTotals);
            Button buttonOpenStatement = new Button
            {
                Text = "Open Statement",
                Margin = new Thickness(15d),
            };
            // The parameter is the templated parent's BindingContext, so the command receives the
            // row whose statement should open; the command itself is bound with source this, the
            // page, because the template's context does not carry it.
            buttonOpenStatement.SetBinding(Button.CommandParameterProperty, new TemplateBinding("BindingContext"));
            buttonOpenStatement.SetBinding(Button.CommandProperty, new Binding("BindingContext.OpenStatement", source: this));
            stackLayoutMain.Children.Add(buttonOpenStatement);
            StackLayout stackLayoutNote = new StackLayout();
            // The title label gets the same visibility binding as the note text, so the heading
            // "Note:" hides together with an empty note.
            Label labelNoteTitle = CreateNoteLabel();
            labelNoteTitle.Text = "Note:";
            labelNoteTitle.FontAttributes = FontAttributes.Bold;
            stackLayoutNote.Children.Add(labelNoteTitle);
            Label labelNote = CreateNoteLabel();
            labelNote.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.RowStatement.DocumentCurNote"));
            stackLayoutNote.Children.Add(labelNote);
            stackLayoutMain.Children.Add(stackLayoutNote);
            return stackLayoutMain;
        }

        ///<summary>A vertical column with a bold title and the bound amount shown as currency.</summary>
        private StackLayout CreateTotalColumn(string title, string amountPath)
        {
            StackLayout stackLayoutColumn = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            Label labelTitle = CreateTotalLabel();
            labelTitle.Text = title;
            labelTitle.FontAttributes = FontAttributes.Bold;
            stackLayoutColumn.Children.Add(labelTitle);
            Label labelAmount = CreateTotalLabel();
            // The "{0:C}" format renders the bound number as currency for the current culture,
            // e.g. 12.5 becomes $12.50 under en-US.
            labelAmount.SetBinding(Label.TextProperty, new TemplateBinding(amountPath, stringFormat: "{0:C}"));
            stackLayoutColumn.Children.Add(labelAmount);
            return stackLayoutColumn;
        }

        /// <summary>
        /// Gives titles and amounts one shared style: centered medium text in the dark label color;
        /// the cast fails if the resource is not a Color.
        /// </summary>
        private Label CreateTotalLabel()
        {
            return new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)GetTemplateResource("colorLabelDark"),
            };
        }

        ///<summary>A label that is only visible when the statement has a note.</summary>
        private Label CreateNoteLabel()
        {
            Label label = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)GetTemplateResource("colorLabelDark"),
            };
            // The converter turns the note string into a boolean, so a null or empty note hides
            // the label.
            label.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",
                converter: (IValueConverter)GetTemplateResource("StringIsNotNullOrEmptyConverter")));
            return label;
        }

        private object GetTemplateResource(string key)
        {
            // Page resources are checked first, so a key defined on the page overrides the
            // application-wide value.
            if(Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            // With no page-level match, the application dictionary's indexer is used, which throws
            // if the key is absent there as well.
            return Application.Current.Resources[key];
        }
    }
}
