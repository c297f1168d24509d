/*
 * Builds, in code, the row layout for a patient payment list: a bold five-column header of date,
 * row type, name, pay method and amount, plus a collapsed area holding a statement view and a
 * payment view. InitializeComponent loads the page's compiled XAML, while LoadDataTemplate creates
 * a fresh set of views on each call, styled from application resources and bound by path to the
 * row's data.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Common
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class PatientPaymentPage
	{
		public PatientPaymentPage()
		{
			// Must run first so the elements the compiled XAML declares exist before anything on
			// the page uses them.
			InitializeComponent();
		}
		
		/// <summary>
		/// Returns a new view tree on every call, so no label is shared between rows; every binding
		/// has no explicit source and so resolves against the BindingContext that reaches the
		/// returned view.
		/// </summary>
		private object LoadDataTemplate()
		{
			// Each resource key used in this method must exist in Application.Current.Resources,
			// or the ResourceDictionary indexer throws when the row is built.
			Label dateLabel = new Label {
				LineBreakMode = LineBreakMode.TailTruncation,
				FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
				VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
				FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
				TextColor = (Color)Application.Current.Resources["colorLabelDark"],
			};
			// The raw Date value passes through the ToShortDateConverter resource before it
			// reaches the label text.
			dateLabel.SetBinding(Label.TextProperty, new Binding { Converter = (IValueConverter)Application.Current.Resources["ToShortDateConverter"], Path = "Date" });
			// Grid.SetColumn only sets an attached property, so it can run before the label is
			// added to the header grid; the column index, not the order of the Children list,
			// places the label.
			Grid.SetColumn(dateLabel, 0);
			Label rowTypeLabel = new Label {
				FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
				FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
				VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
				TextColor = (Color)Application.Current.Resources["colorLabelDark"],
			};
			// RowType is shown through EnumToDescriptionConverter rather than as its raw value.
			rowTypeLabel.SetBinding(Label.TextProperty, new Binding { Converter = (IValueConverter)Application.Current.Resources["EnumToDescriptionConverter"], Path = "RowType" });
			Grid.SetColumn(rowTypeLabel, 1);
			Label nameLabel = new Label {
				FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
				FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
				VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
				TextColor = (Color)Application.Current.Resources["colorLabelDark"],
			};
			// Name and PayMethod are bound without converters, so their values go straight to the
			// label text.
			nameLabel.SetBinding(Label.TextProperty, new Binding { Path = "Name" });
			Grid.SetColumn(nameLabel, 2);
			Label payMethodLabel = new Label {
				FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
				FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
				VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
				TextColor = (Color)Application.Current.Resources["colorLabelDark"],
			};
			payMethodLabel.SetBinding(Label.TextProperty, new Binding { Path = "PayMethod" });
			Grid.SetColumn(payMethodLabel, 3);
			// Unlike the other labels this one is right-aligned, with 15 units of right padding,
			// so amounts line up at the column's end.
			Label amountLabel = new Label {
				HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0, 0, 15, 0),
				FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold"),
				FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Medium"),
				VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
				TextColor = (Color)Application.Current.Resources["colorLabelDark"],
			};
			// "{0:C}" formats with the current culture's currency rules; for example, 12.5 becomes
			// "$12.50" under en-US.
			amountLabel.SetBinding(Label.TextProperty, new Binding { StringFormat = "{0:C}", Path = "Amt" });
			Grid.SetColumn(amountLabel, 4);
			// The content of this view comes from the StatementRow control template in application
			// resources.
			ContentView statementRowView = new ContentView
			{
				ControlTemplate = (ControlTemplate)Application.Current.Resources["StatementRow"],
			};
			// Visibility depends on RowStatement passed through ObjectIsNotNullConverter, not on
			// the template itself.
			statementRowView.SetBinding(VisualElement.IsVisibleProperty, new Binding { Converter = (IValueConverter)Application.Current.Resources["ObjectIsNotNullConverter"], Path = "RowStatement" });
			ContentView paymentRowView = new ContentView
			{
				ControlTemplate = (ControlTemplate)Application.Current.Resources["PaymentRow"],
			};
			// The payment view is shown or hidden by ListPaySplits passed through
			// EnumberableIsNotNullOrEmptyConverter.
			paymentRowView.SetBinding(VisualElement.IsVisibleProperty, new Binding
			{
				Converter = (IValueConverter)Application.Current.Resources["EnumberableIsNotNullOrEmptyConverter"],
				Path = "ListPaySplits"
			});
			// HeaderView and CollapsedView are both filled here; in the header, five "*" columns
			// share the width left after padding equally, each taking one fifth.
			return new ODCollapsableView
			{	
				HeaderView = new Grid
				{
					Padding = 15,
					ColumnDefinitions = new ColumnDefinitionCollection {
					new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
					new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
					new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
					new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
					new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
					},
					Children = {
						dateLabel,
						rowTypeLabel,
						nameLabel,
						payMethodLabel,
						amountLabel,
					}
				},
				CollapsedView = new StackLayout
				{
					BackgroundColor = (Color)Application.Current.Resources["colorLight2"],
					VerticalOptions = LayoutOptions.StartAndExpand,
					Padding = 15,
					Children = {
						statementRowView,
						paymentRowView
					}
				}
			};
		}
	}
}
