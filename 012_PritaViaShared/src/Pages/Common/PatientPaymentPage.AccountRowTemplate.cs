/*
 * Builds, in code, the template for one account row on the patient payment page: a collapsible
 * view whose header is a five-column grid of bold labels and whose collapsed part holds a
 * statement view and a payment view. The labels bind to a row item's Date, RowType, Name,
 * PayMethod and Amt, and the two content views are shown or hidden by whether RowStatement and
 * ListPaySplits hold data. Colors, converters and control templates all come through
 * GetStaticResource, which searches the page's resources before the application's.
 */
using PritaVia.Base;
using WeldaNex;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PageBase
    {
        /// <summary>
        /// Each call builds a new set of controls. No binding here sets a source, so every binding
        /// resolves against the BindingContext that the returned view receives. If a key is
        /// missing, GetStaticResource returns null: the casts to Color then throw, while the casts
        /// to IValueConverter or ControlTemplate give null and the view is built without them.
        /// </summary>
        private object LoadDataTemplate()
        {
            // The type converters turn named values into platform values; for example, "Medium"
            // becomes the platform's medium font size.
            Label labelDate = new Label{
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                TextColor = (Color)GetStaticResource("colorLabelDark")};
            // The Date passes through the ToShortDateConverter resource before it is displayed.
            labelDate.SetBinding(Label.TextProperty, new Binding("Date", converter: (IValueConverter)GetStaticResource("ToShortDateConverter")));
            // Grid.SetColumn sets an attached property, so the label takes column 0 of the header
            // grid once it is added to Children below.
            Grid.SetColumn(labelDate, 0);

            Label labelRowType = new Label{
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                TextColor = (Color)GetStaticResource("colorLabelDark")};
            // The RowType value is shown through EnumToDescriptionConverter rather than as the raw
            // enum name.
            labelRowType.SetBinding(Label.TextProperty, new Binding("RowType", converter: (IValueConverter)GetStaticResource("EnumToDescriptionConverter")));
            Grid.SetColumn(labelRowType, 1);

            Label labelName = new Label{
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                TextColor = (Color)GetStaticResource("colorLabelDark")};
            // Name and PayMethod are bound with no converter, so their values are shown as they
            // are.
            labelName.SetBinding(Label.TextProperty, new Binding("Name"));
            Grid.SetColumn(labelName, 2);

            Label labelPayMethod = new Label{
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                TextColor = (Color)GetStaticResource("colorLabelDark")};
            labelPayMethod.SetBinding(Label.TextProperty, new Binding("PayMethod"));
            Grid.SetColumn(labelPayMethod, 3);

            // The amount label is the only one aligned to the end. Its 15-unit right padding keeps
            // the figures off the grid's edge.
            Label labelAmt = new Label{
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 15, 0),
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
                TextColor = (Color)GetStaticResource("colorLabelDark")};
            // "{0:C}" formats with the current culture's currency format; under en-US, 12.5
            // displays as "$12.50".
            labelAmt.SetBinding(Label.TextProperty, new Binding("Amt", stringFormat: "{0:C}"));
            Grid.SetColumn(labelAmt, 4);

            ContentView contentViewStatement = new ContentView
            {
                ControlTemplate = (ControlTemplate)GetStaticResource("StatementRow")
            };
            // The statement view is visible only when RowStatement passes
            // ObjectIsNotNullConverter.
            contentViewStatement.SetBinding(VisualElement.IsVisibleProperty, new Binding("RowStatement", converter: (IValueConverter)GetStaticResource("ObjectIsNotNullConverter")));

            ContentView contentViewPayment = new ContentView
            {
                ControlTemplate = (ControlTemplate)GetStaticResource("PaymentRow")
            };
            // The payment view depends on ListPaySplits alone, so a row can show the statement
            // view, the payment view, both or neither.
            contentViewPayment.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListPaySplits", converter: (IValueConverter)GetStaticResource("EnumberableIsNotNullOrEmptyConverter")));

            // Each of the five star columns gets an equal share. A header 1000 wide, less 15
            // padding on each side, leaves 970, so each column is 194 wide.
            return new ODCollapsableView()
            {
                HeaderView = new Grid()
                {
                    Padding = 15,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                    },
                    Children =
                    {
                        labelDate,
                        labelRowType,
                        labelName,
                        labelPayMethod,
                        labelAmt
                    }
                },

                CollapsedView = new StackLayout
                {
                    BackgroundColor = (Color)GetStaticResource("colorLight2"),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Padding = 15,
                    Children =
                    {
                        contentViewStatement,
                        contentViewPayment
                    }
                }
            };
        }

        /// <summary>
        /// Looks up the page's own resources first, so a page entry overrides an application entry
        /// with the same key. Returns null when neither has the key.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if(Resources!=null && Resources.TryGetValue(key, out object value)) {
                return value;
            }
            // Application.Current can be null, and the null-conditional keeps the lookup from
            // throwing in that case.
            if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            return null;
        }
    }
}
