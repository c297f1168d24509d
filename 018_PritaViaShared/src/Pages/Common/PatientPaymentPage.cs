/*
 * Builds, in code, the row view for each account entry on the payment page: a collapsible view
 * whose header is a grid of bound labels and whose collapsed area holds a statement row and a
 * payment row. LoadDataTemplate assembles the whole tree, calling CreateLabel for every header
 * cell and GetDateConverter for the date cells. All three look up converters, templates and colors
 * through FindResource, which searches parentValues first and then the application's resources.
 * Device.Idiom is read while the tree is built, so each row gets a fixed phone or tablet layout.
 */
#pragma warning disable
namespace PritaVia.Shared.Pages.Common {
	public partial class PatientPaymentPage : global::PritaVia.Base.PageBase {
		private sealed partial class AccountRowTemplate {
			internal object LoadDataTemplate() {
				var collapsableView = new global::PritaVia.Base.ODCollapsableView();
				// Gives each templated row its own name scope, so names registered inside it stay
				// separate from other rows.
				global::Xamarin.Forms.Internals.NameScope.SetNameScope(collapsableView, new global::Xamarin.Forms.Internals.NameScope());
				//Tablet header: date, type, name, pay method, amount
				var tabletGrid = new global::Xamarin.Forms.Grid {
					Padding = new global::Xamarin.Forms.Thickness(15)
				};
				tabletGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
				tabletGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
				tabletGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
				tabletGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
				tabletGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
				// Column indexes passed to CreateLabel must stay within the five star columns
				// above; equal star widths give each header cell one fifth of the row.
				global::Xamarin.Forms.Label tabletDateLabel = CreateLabel(new global::Xamarin.Forms.Binding("Date", converter: GetDateConverter()), 0);
				tabletDateLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
				tabletGrid.Children.Add(tabletDateLabel);
				tabletGrid.Children.Add(CreateLabel(new global::Xamarin.Forms.Binding("RowType",
					converter: (global::Xamarin.Forms.IValueConverter)FindResource("EnumToDescriptionConverter")), 1));
				tabletGrid.Children.Add(CreateLabel(new global::Xamarin.Forms.Binding("Name"), 2));
				tabletGrid.Children.Add(CreateLabel(new global::Xamarin.Forms.Binding("PayMethod"), 3));
				// The C format specifier renders Amt as currency in the current culture, for
				// example 12.5 as $12.50 under en-US.
				global::Xamarin.Forms.Label tabletAmountLabel = CreateLabel(new global::Xamarin.Forms.Binding("Amt", stringFormat: "{0:C}"), 4);
				tabletAmountLabel.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.End;
				tabletAmountLabel.Padding = new global::Xamarin.Forms.Thickness(0, 0, 15, 0);
				tabletGrid.Children.Add(tabletAmountLabel);
				//Phone header: date, type, amount
				var phoneGrid = new global::Xamarin.Forms.Grid {
					Padding = new global::Xamarin.Forms.Thickness(0)
				};
				phoneGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
				phoneGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
				phoneGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
				global::Xamarin.Forms.Label phoneDateLabel = CreateLabel(new global::Xamarin.Forms.Binding("Date", converter: GetDateConverter()), 0);
				phoneDateLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
				phoneGrid.Children.Add(phoneDateLabel);
				phoneGrid.Children.Add(CreateLabel(new global::Xamarin.Forms.Binding("RowType",
					converter: (global::Xamarin.Forms.IValueConverter)FindResource("EnumToDescriptionConverter")), 1));
				global::Xamarin.Forms.Label phoneAmountLabel = CreateLabel(new global::Xamarin.Forms.Binding("Amt", stringFormat: "{0:C}"), 2);
				phoneAmountLabel.HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.End;
				phoneAmountLabel.Padding = new global::Xamarin.Forms.Thickness(0, 0, 5, 0);
				phoneGrid.Children.Add(phoneAmountLabel);
				// Desktop reuses the tablet grid instance, which works because only one idiom's
				// view is picked when this is converted below.
				var headerView = new global::Xamarin.Forms.OnIdiom<global::Xamarin.Forms.View> {
					Tablet = tabletGrid,
					Phone = phoneGrid,
					Desktop = tabletGrid
				};
				// The explicit cast runs OnIdiom's implicit conversion to the current device's
				// view; without it SetValue would store the OnIdiom object itself.
				collapsableView.SetValue(global::PritaVia.Base.ODCollapsableView.HeaderViewProperty, (global::Xamarin.Forms.View)headerView);
				//Collapsed content: statement row and payment row
				var statementRow = new global::Xamarin.Forms.ContentView {
					ControlTemplate = (global::Xamarin.Forms.ControlTemplate)FindResource("StatementRow")
				};
				// Each collapsed row is hidden through its IsVisible binding when the matching
				// data is absent, so one template serves both statement and payment entries.
				statementRow.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("RowStatement",
					converter: (global::Xamarin.Forms.IValueConverter)FindResource("ObjectIsNotNullConverter")));
				var paymentRow = new global::Xamarin.Forms.ContentView {
					ControlTemplate = (global::Xamarin.Forms.ControlTemplate)FindResource("PaymentRow")
				};
				paymentRow.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("ListPaySplits",
					converter: (global::Xamarin.Forms.IValueConverter)FindResource("EnumberableIsNotNullOrEmptyConverter")));
				var collapsedLayout = new global::Xamarin.Forms.StackLayout {
					// Unboxing to Color requires the colorLight key to resolve; a null from
					// FindResource makes this cast throw, while the converter and template casts
					// above just yield null.
					BackgroundColor = (global::Xamarin.Forms.Color)FindResource("colorLight"),
					VerticalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand,
					Padding = global::Xamarin.Forms.Device.Idiom == global::Xamarin.Forms.TargetIdiom.Phone
						? new global::Xamarin.Forms.Thickness(0)
						: new global::Xamarin.Forms.Thickness(15)
				};
				collapsedLayout.Children.Add(statementRow);
				collapsedLayout.Children.Add(paymentRow);
				collapsableView.SetValue(global::PritaVia.Base.ODCollapsableView.CollapsedViewProperty, collapsedLayout);
				return collapsableView;
			}

			private global::Xamarin.Forms.IValueConverter GetDateConverter() {
				// Phones get the shorter date format to fit the narrower three-column header.
				if(global::Xamarin.Forms.Device.Idiom == global::Xamarin.Forms.TargetIdiom.Phone) {
					return (global::Xamarin.Forms.IValueConverter)FindResource("ToShorterDateConverter");
				}
				return (global::Xamarin.Forms.IValueConverter)FindResource("ToShortDateConverter");
			}

			/// <summary>
			/// Every header label shares this bold, medium, centered style; callers override
			/// alignment or padding afterwards, as the amount labels do.
			/// </summary>
			private global::Xamarin.Forms.Label CreateLabel(global::Xamarin.Forms.BindingBase textBinding, int column) {
				var label = new global::Xamarin.Forms.Label {
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold,
					FontSize = global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Medium, typeof(global::Xamarin.Forms.Label)),
					VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
					TextColor = (global::Xamarin.Forms.Color)FindResource("colorLabel")
				};
				label.SetBinding(global::Xamarin.Forms.Label.TextProperty, textBinding);
				// Sets the attached column only; the label takes effect in that column once added
				// to a grid's Children.
				global::Xamarin.Forms.Grid.SetColumn(label, column);
				return label;
			}

			private object FindResource(string key) {
				// Searches in parentValues order and returns the first element whose dictionary
				// has the key; entries that are not VisualElements are skipped.
				foreach(object parent in parentValues) {
					if(parent is global::Xamarin.Forms.VisualElement element
						&& element.Resources != null
						&& element.Resources.TryGetValue(key, out object value))
					{
						return value;
					}
				}
				// Falls back to application-wide resources; returns null when neither source has
				// the key or Application.Current is null.
				global::Xamarin.Forms.Application application = global::Xamarin.Forms.Application.Current;
				if(application != null && application.Resources != null && application.Resources.TryGetValue(key, out object appValue)) {
					return appValue;
				}
				return null;
			}
		}
	}
}
