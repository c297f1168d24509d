/*
 * Builds, in code, the view a templated control shows for one patient statement. It has a row of
 * three currency totals, an "Open Statement" button and a note section. Most values come through
 * TemplateBinding, so each path starts at the templated parent and reads its
 * BindingContext.RowStatement. The button's command instead comes from the page's own
 * BindingContext. Colors and the converter are looked up by key through FindTemplateResource,
 * first on the page and then on the application.
 */
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Common {
    public partial class PatientPaymentPage : PageBase {

        private View LoadDataTemplate() {
            StackLayout stackLayoutMain=new StackLayout {
                Orientation=StackOrientation.Vertical
            };
            StackLayout stackLayoutTotals=new StackLayout {
                Orientation=StackOrientation.Horizontal
            };
            // Each column gets its own StackLayout, so the three totals line up side by side under
            // their titles.
            stackLayoutTotals.Children.Add(CreateTotalColumn("Balance","BindingContext.RowStatement.BalTotal"));
            stackLayoutTotals.Children.Add(CreateTotalColumn("Insurance Est.","BindingContext.RowStatement.InsEst"));
            stackLayoutTotals.Children.Add(CreateTotalColumn("Patient Bal. Est.","BindingContext.RowStatement.BalanceEst"));
            stackLayoutMain.Children.Add(stackLayoutTotals);
            Button buttonOpenStatement=new Button {
                Text="Open Statement",
                Margin=new Thickness(15)
            };
            // The parameter is the templated parent's whole BindingContext, not just RowStatement,
            // so the command gets the same object the totals read from.
            buttonOpenStatement.SetBinding(Button.CommandParameterProperty,new TemplateBinding("BindingContext"));
            // The source is the element named "_patientPaymentPage", found once while this tree is
            // built, so the command comes from the page's view model rather than from the
            // templated item.
            buttonOpenStatement.SetBinding(Button.CommandProperty,
                new Binding("BindingContext.OpenStatement",source:this.FindByName<object>("_patientPaymentPage")));
            stackLayoutMain.Children.Add(buttonOpenStatement);
            StackLayout stackLayoutNote=new StackLayout();
            // One converter instance is shared by both note labels, so their visibility depends on
            // the same DocumentCurNote value.
            IValueConverter converterNotEmpty=(IValueConverter)FindTemplateResource("StringIsNotNullOrEmptyConverter");
            Label labelNoteTitle=new Label {
                Text="Note:",
                HorizontalOptions=LayoutOptions.FillAndExpand,
                FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                FontAttributes=FontAttributes.Bold,
                VerticalTextAlignment=TextAlignment.Start,
                HorizontalTextAlignment=TextAlignment.Start,
                TextColor=(Color)FindTemplateResource("colorLabelDark")
            };
            // The title and the note text bind visibility to the same path and converter, so they
            // show or hide together.
            labelNoteTitle.SetBinding(VisualElement.IsVisibleProperty,
                new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",converter:converterNotEmpty));
            stackLayoutNote.Children.Add(labelNoteTitle);
            Label labelNote=new Label {
                HorizontalOptions=LayoutOptions.FillAndExpand,
                FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                VerticalTextAlignment=TextAlignment.Start,
                HorizontalTextAlignment=TextAlignment.Start,
                TextColor=(Color)FindTemplateResource("colorLabelDark")
            };
            labelNote.SetBinding(Label.TextProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote"));
            labelNote.SetBinding(VisualElement.IsVisibleProperty,
                new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",converter:converterNotEmpty));
            stackLayoutNote.Children.Add(labelNote);
            stackLayoutMain.Children.Add(stackLayoutNote);
            return stackLayoutMain;
        }

        private StackLayout CreateTotalColumn(string title,string path) {
            StackLayout stackLayout=new StackLayout {
                Orientation=StackOrientation.Vertical,
                HorizontalOptions=LayoutOptions.FillAndExpand
            };
            stackLayout.Children.Add(new Label {
                Text=title,
                HorizontalOptions=LayoutOptions.FillAndExpand,
                FontAttributes=FontAttributes.Bold,
                FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Center,
                TextColor=(Color)FindTemplateResource("colorLabelDark")
            });
            Label labelValue=new Label {
                HorizontalOptions=LayoutOptions.FillAndExpand,
                FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                VerticalTextAlignment=TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Center,
                TextColor=(Color)FindTemplateResource("colorLabelDark")
            };
            // "{0:C}" formats with the current culture's currency pattern. For example, 1234.5
            // becomes "$1,234.50" under en-US.
            labelValue.SetBinding(Label.TextProperty,new TemplateBinding(path,stringFormat:"{0:C}"));
            stackLayout.Children.Add(labelValue);
            return stackLayout;
        }

        private object FindTemplateResource(string key) {
            // Page resources take priority, so a key defined on the page overrides the same key at
            // application level.
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return value;
            }
            // The indexer is used here rather than TryGetValue, so a missing key is not turned
            // into a null result.
            return Xamarin.Forms.Application.Current.Resources[key];
        }
    }
}
