/*
 * Builds, in code rather than XAML, the statement section of a patient payment page: three
 * currency totals, an "Open Statement" button and an optional note. LoadStatementTemplate
 * assembles the layout and calls CreateTotalColumn once per total. Both methods read colors and a
 * converter through GetStaticResource, which checks the page's resources before the application's.
 * Most bindings are TemplateBindings, so they resolve only once the view sits inside a control
 * template, against the templated parent's BindingContext. The button's command is the exception
 * and binds to this page's own BindingContext.
 */
using PritaVia.Base;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PageBase
    {
        ///<summary>Builds the statement view whose values are bound to the templated parent's BindingContext.</summary>
        private View LoadStatementTemplate()
        {
            StackLayout stackLayoutMain=new StackLayout { Orientation=StackOrientation.Vertical };
            StackLayout stackLayoutTotals=new StackLayout { Orientation=StackOrientation.Horizontal };
            // Each path begins with BindingContext because a TemplateBinding reads from the
            // templated parent itself. For example, "BindingContext.RowStatement.BalTotal"
            // resolves to parent.BindingContext.RowStatement.BalTotal.
            stackLayoutTotals.Children.Add(CreateTotalColumn("Balance","BindingContext.RowStatement.BalTotal"));
            stackLayoutTotals.Children.Add(CreateTotalColumn("Insurance Est.","BindingContext.RowStatement.InsEst"));
            stackLayoutTotals.Children.Add(CreateTotalColumn("Patient Bal. Est.","BindingContext.RowStatement.BalanceEst"));
            stackLayoutMain.Children.Add(stackLayoutTotals);
            Button buttonOpenStatement=new Button {
                Text="Open Statement",
                Margin=new Thickness(15d)
            };
            // The command receives the templated parent's whole BindingContext, not just its
            // RowStatement.
            buttonOpenStatement.SetBinding(Button.CommandParameterProperty,new TemplateBinding("BindingContext"));
            // Because of source:this, the command is looked up on the page's BindingContext, so
            // the page's view model must expose OpenStatement. The parameter, by contrast, comes
            // from the template.
            buttonOpenStatement.SetBinding(Button.CommandProperty,new Binding("BindingContext.OpenStatement",source:this));
            stackLayoutMain.Children.Add(buttonOpenStatement);
            StackLayout stackLayoutNote=new StackLayout();
            // Fetched once and shared by both note labels, so the title and the text show or hide
            // together on the same DocumentCurNote value.
            IValueConverter converterNotEmpty=GetStaticResource<IValueConverter>("StringIsNotNullOrEmptyConverter");
            Label labelNoteTitle=new Label { Text="Note:" };
            // The "Note:" heading is visible only while DocumentCurNote passes the converter,
            // which by its key checks for a non-empty string.
            labelNoteTitle.SetBinding(VisualElement.IsVisibleProperty,
                new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",converter:converterNotEmpty));
            labelNoteTitle.HorizontalOptions=LayoutOptions.FillAndExpand;
            labelNoteTitle.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
            labelNoteTitle.FontAttributes=FontAttributes.Bold;
            labelNoteTitle.VerticalTextAlignment=TextAlignment.Start;
            labelNoteTitle.HorizontalTextAlignment=TextAlignment.Start;
            labelNoteTitle.TextColor=GetStaticResource<Color>("colorLabelDark");
            stackLayoutNote.Children.Add(labelNoteTitle);
            Label labelNote=new Label();
            labelNote.SetBinding(Label.TextProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote"));
            labelNote.SetBinding(VisualElement.IsVisibleProperty,
                new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",converter:converterNotEmpty));
            labelNote.HorizontalOptions=LayoutOptions.FillAndExpand;
            labelNote.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
            labelNote.VerticalTextAlignment=TextAlignment.Start;
            labelNote.HorizontalTextAlignment=TextAlignment.Start;
            labelNote.TextColor=GetStaticResource<Color>("colorLabelDark");
            stackLayoutNote.Children.Add(labelNote);
            stackLayoutMain.Children.Add(stackLayoutNote);
            return stackLayoutMain;
        }

        ///<summary>A column with a bold title above a currency value bound to the given path.</summary>
        private StackLayout CreateTotalColumn(string title,string path)
        {
            StackLayout stackLayout=new StackLayout {
                Orientation=StackOrientation.Vertical,
                HorizontalOptions=LayoutOptions.FillAndExpand
            };
            Label labelTitle=new Label {
                Text=title,
                HorizontalOptions=LayoutOptions.FillAndExpand,
                FontAttributes=FontAttributes.Bold,
                FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Center,
                TextColor=GetStaticResource<Color>("colorLabelDark")
            };
            stackLayout.Children.Add(labelTitle);
            Label labelValue=new Label();
            // "{0:C}" formats with the current culture's currency pattern, so 12.5 shows as
            // "$12.50" under en-US.
            labelValue.SetBinding(Label.TextProperty,new TemplateBinding(path,stringFormat:"{0:C}"));
            labelValue.HorizontalOptions=LayoutOptions.FillAndExpand;
            labelValue.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
            labelValue.VerticalTextAlignment=TextAlignment.Center;
            labelValue.HorizontalTextAlignment=TextAlignment.Center;
            labelValue.TextColor=GetStaticResource<Color>("colorLabelDark");
            stackLayout.Children.Add(labelValue);
            return stackLayout;
        }

        ///<summary>Looks up a resource on this page first, then on the application.</summary>
        private T GetStaticResource<T>(string key)
        {
            // The Resources null check lets lookup fall through to the application when the page
            // has no dictionary. The cast throws if the stored value is not a T, and a Color must
            // match exactly to unbox.
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return (T)value;
            }
            // Application.Current is used without a null check, and the indexer throws for a key
            // missing here as well.
            return (T)Application.Current.Resources[key];
        }
    }
}
