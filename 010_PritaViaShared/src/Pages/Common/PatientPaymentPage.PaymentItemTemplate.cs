/*
 * Builds the layout for a single patient payment entry in code. The header shows five equal-width
 * columns bound to Date, RowType, Name, PayMethod and Amt. The expandable part holds a statement
 * block and a payment block, and each block's visibility is bound to its own data. The page
 * constructor loads the XAML, binds the page title and subscribes to the view model's navigation
 * event. The nested template looks up colors, converters and control templates by key, checking
 * the page's resources before the application's.
 */
using PritaVia.Base;
using PritaVia.Shared.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using xCodeBaseStandard.Extensions;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages\\Common\\PatientPayment\\PatientPaymentPage.xaml")]
    public partial class PatientPaymentPage : PageBase
	{
		public PatientPaymentPage ()
		{
			InitializeComponent ();

            // The binding has no explicit source, so Title is read from the page's binding
            // context.
            SetBinding(TitleProperty, nameof(PatientPaymentVM.Title));

            ViewModel.OnNavRaised += ViewModel_OnNavRaised;
        }

        /// <summary>
        /// Keeps a reference to the owning page only so resource lookups can include page-level
        /// resources.
        /// </summary>
        private sealed class PaymentItemTemplate
        {
            private readonly PatientPaymentPage _page;

            public PaymentItemTemplate(PatientPaymentPage page)
            {
                _page = page;
            }

            /// <summary>
            /// Each call creates a new view tree, so no controls are shared between items. All
            /// bindings use plain paths with no source, so they resolve against whatever binding
            /// context the returned view is given.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ODCollapsableView collapsableView = new ODCollapsableView();

                Grid gridHeader = new Grid
                {
                    Padding = new Thickness(15)
                };
                // Five star columns of weight 1 split the header width equally; for example, 500
                // units of width gives each column 100. The labels below are placed in columns 0
                // to 4.
                gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // colorLabelDark must be defined in page or application resources, because
                // unboxing a null lookup result to Color throws.
                Label labelDate = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = (Color)FindResource("colorLabelDark")
                };
                // Unlike the Color casts, casting a missing converter key to IValueConverter gives
                // null instead of throwing.
                labelDate.SetBinding(Label.TextProperty, new Binding("Date", converter: (IValueConverter)FindResource("ToShortDateConverter")));
                Grid.SetColumn(labelDate, 0);
                gridHeader.Children.Add(labelDate);

                Label labelRowType = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindResource("colorLabelDark")
                };
                // RowType goes through the converter stored under EnumToDescriptionConverter, so
                // the enum value is not shown directly.
                labelRowType.SetBinding(Label.TextProperty, new Binding("RowType", converter: (IValueConverter)FindResource("EnumToDescriptionConverter")));
                Grid.SetColumn(labelRowType, 1);
                gridHeader.Children.Add(labelRowType);

                Label labelName = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindResource("colorLabelDark")
                };
                labelName.SetBinding(Label.TextProperty, new Binding("Name"));
                Grid.SetColumn(labelName, 2);
                gridHeader.Children.Add(labelName);

                Label labelPayMethod = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindResource("colorLabelDark")
                };
                labelPayMethod.SetBinding(Label.TextProperty, new Binding("PayMethod"));
                Grid.SetColumn(labelPayMethod, 3);
                gridHeader.Children.Add(labelPayMethod);

                // Only the amount column is right-aligned, with 15 units of right padding that
                // keep it off the header's edge.
                Label labelAmt = new Label
                {
                    HorizontalTextAlignment = TextAlignment.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0, 0, 15, 0),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)FindResource("colorLabelDark")
                };
                // "{0:C}" formats the value as currency in the current culture; for example, 12.5
                // appears as $12.50 under en-US.
                labelAmt.SetBinding(Label.TextProperty, new Binding("Amt", stringFormat: "{0:C}"));
                Grid.SetColumn(labelAmt, 4);
                gridHeader.Children.Add(labelAmt);

                // The header is assigned through the bindable property, so ODCollapsableView
                // receives it like any other bound value.
                collapsableView.SetValue(ODCollapsableView.HeaderViewProperty, gridHeader);

                StackLayout stackDetails = new StackLayout
                {
                    BackgroundColor = (Color)FindResource("colorLight2"),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Padding = new Thickness(15)
                };

                // The statement block's content comes from the StatementRow control template, and
                // its visibility follows RowStatement through the converter keyed
                // ObjectIsNotNullConverter.
                ContentView contentStatement = new ContentView
                {
                    ControlTemplate = (ControlTemplate)FindResource("StatementRow")
                };
                contentStatement.SetBinding(VisualElement.IsVisibleProperty, new Binding("RowStatement", converter: (IValueConverter)FindResource("ObjectIsNotNullConverter")));
                stackDetails.Children.Add(contentStatement);

                ContentView contentPayment = new ContentView
                {
                    ControlTemplate = (ControlTemplate)FindResource("PaymentRow")
                };
                // The payment block's visibility follows ListPaySplits through the converter
                // stored under EnumberableIsNotNullOrEmptyConverter, independently of the
                // statement block, so both, one or neither may show.
                contentPayment.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListPaySplits", converter: (IValueConverter)FindResource("EnumberableIsNotNullOrEmptyConverter")));
                stackDetails.Children.Add(contentPayment);

                // stackDetails becomes the part that ODCollapsableView expands or collapses
                // beneath the header.
                collapsableView.SetValue(ODCollapsableView.CollapsedViewProperty, stackDetails);
                return collapsableView;
            }

            /// <summary>
            /// Searches page resources first, so a page-level key hides an application-level key
            /// with the same name. Returns null when neither dictionary has the key, or when both
            /// the page and Application.Current are null.
            /// </summary>
            private object FindResource(string key)
            {
                if (_page?.Resources != null && _page.Resources.TryGetValue(key, out object value))
                {
                    return value;
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
        }
    }
}
