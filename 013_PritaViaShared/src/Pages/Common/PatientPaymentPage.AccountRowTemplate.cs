/*
 * Builds, in code, the item template for one account row on the patient payment page: a
 * collapsable view with a summary header and a collapsed detail area. LoadDataTemplate creates
 * that view, gives it its own name scope, and picks a five-column tablet header or a three-column
 * phone header through OnIdiom. Header labels bind to the row's Date, RowType, Name, PayMethod and
 * Amt. Converters, colors and control templates are fetched by key through FindResource, which
 * searches parentValues in order, then the application's resources, and throws if the key is not
 * found.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Common {
	public partial class PatientPaymentPage : PageBase {

		private sealed partial class AccountRowTemplate {

			/// <summary>
			/// Each call builds a new view tree, so no views are shared between rows.
			/// </summary>
			internal object LoadDataTemplate() {
				ODCollapsableView collapsableView = new ODCollapsableView();
				// A fresh name scope per row keeps names registered inside this row's templates
				// from clashing with those of other rows.
				NameScope.SetNameScope(collapsableView, new NameScope());
				OnIdiom<View> headerView = new OnIdiom<View>();
				headerView.Tablet = CreateTabletHeader();
				headerView.Phone = CreatePhoneHeader();
				// The cast uses OnIdiom's implicit conversion, which picks the Tablet or Phone
				// value for the current device.
				collapsableView.SetValue(ODCollapsableView.HeaderViewProperty, (View)headerView);
				collapsableView.SetValue(ODCollapsableView.CollapsedViewProperty, CreateCollapsedView());
				return collapsableView;
			}

			private Grid CreateTabletHeader() {
				Grid grid = new Grid { Padding = new Thickness(15) };
				// Five equal star columns, one for each label placed below with
				// CreateHeaderLabel(0) through CreateHeaderLabel(4).
				for(int i = 0; i < 5; i++) {
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				}
				Label labelDate = CreateHeaderLabel(0);
				labelDate.SetBinding(Label.TextProperty, new Binding("Date", converter: GetDateConverter()));
				labelDate.LineBreakMode = LineBreakMode.TailTruncation;
				grid.Children.Add(labelDate);
				Label labelRowType = CreateHeaderLabel(1);
				labelRowType.SetBinding(Label.TextProperty, new Binding("RowType", converter: (IValueConverter)FindResource("EnumToDescriptionConverter")));
				grid.Children.Add(labelRowType);
				Label labelName = CreateHeaderLabel(2);
				labelName.SetBinding(Label.TextProperty, new Binding("Name"));
				grid.Children.Add(labelName);
				Label labelPayMethod = CreateHeaderLabel(3);
				labelPayMethod.SetBinding(Label.TextProperty, new Binding("PayMethod"));
				grid.Children.Add(labelPayMethod);
				Label labelAmount = CreateHeaderLabel(4);
				// "{0:C}" formats Amt as currency in the current culture. For example, 12.5 shows
				// as $12.50 under en-US.
				labelAmount.SetBinding(Label.TextProperty, new Binding("Amt", stringFormat: "{0:C}"));
				labelAmount.HorizontalTextAlignment = TextAlignment.End;
				labelAmount.Padding = new Thickness(0, 0, 15, 0);
				grid.Children.Add(labelAmount);
				return grid;
			}

			/// <summary>
			/// The phone header drops Name and PayMethod, so Amt moves to column 2. The grid has no
			/// padding, and the amount gets less right padding.
			/// </summary>
			private Grid CreatePhoneHeader() {
				Grid grid = new Grid { Padding = new Thickness(0) };
				for(int i = 0; i < 3; i++) {
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				}
				Label labelDate = CreateHeaderLabel(0);
				labelDate.SetBinding(Label.TextProperty, new Binding("Date", converter: GetDateConverter()));
				labelDate.LineBreakMode = LineBreakMode.TailTruncation;
				grid.Children.Add(labelDate);
				Label labelRowType = CreateHeaderLabel(1);
				labelRowType.SetBinding(Label.TextProperty, new Binding("RowType", converter: (IValueConverter)FindResource("EnumToDescriptionConverter")));
				grid.Children.Add(labelRowType);
				Label labelAmount = CreateHeaderLabel(2);
				labelAmount.SetBinding(Label.TextProperty, new Binding("Amt", stringFormat: "{0:C}"));
				labelAmount.HorizontalTextAlignment = TextAlignment.End;
				labelAmount.Padding = new Thickness(0, 0, 5, 0);
				grid.Children.Add(labelAmount);
				return grid;
			}

			private StackLayout CreateCollapsedView() {
				StackLayout stackLayout = new StackLayout {
					BackgroundColor = (Color)FindResource("colorLight2"),
					VerticalOptions = LayoutOptions.StartAndExpand,
					Padding = new Thickness(Device.Idiom == TargetIdiom.Phone ? 0 : 15),
				};
				ContentView statementView = new ContentView { ControlTemplate = (ControlTemplate)FindResource("StatementRow") };
				// Each detail section's visibility comes from its own bound property and
				// converter, so a row can show one section, both or neither.
				statementView.SetBinding(VisualElement.IsVisibleProperty, new Binding("RowStatement", converter: (IValueConverter)FindResource("ObjectIsNotNullConverter")));
				stackLayout.Children.Add(statementView);
				ContentView paymentView = new ContentView { ControlTemplate = (ControlTemplate)FindResource("PaymentRow") };
				paymentView.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListPaySplits", converter: (IValueConverter)FindResource("EnumberableIsNotNullOrEmptyConverter")));
				stackLayout.Children.Add(paymentView);
				return stackLayout;
			}

			private Label CreateHeaderLabel(int column) {
				Label label = new Label {
					FontAttributes = FontAttributes.Bold,
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = (Color)FindResource("colorLabelDark"),
				};
				// The column index is the only per-label setting here. Callers add the binding and
				// may override alignment afterward, as the amount labels do.
				Grid.SetColumn(label, column);
				return label;
			}

			private IValueConverter GetDateConverter() {
				object phoneConverter = FindResource("ToShorterDateConverter");
				object defaultConverter = FindResource("ToShortDateConverter");
				// Both converters are looked up before one is chosen, so a missing key throws on
				// any device.
				return (IValueConverter)(Device.Idiom == TargetIdiom.Phone ? phoneConverter : defaultConverter);
			}

			private object FindResource(string key) {
				// The first match wins. A resources provider whose Resources were never created is
				// skipped, so the lookup does not force them to be created.
				foreach(object parent in parentValues) {
					if(parent is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out object providerValue)) {
						return providerValue;
					}
					if(parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out object dictionaryValue)) {
						return dictionaryValue;
					}
				}
				// Application resources are the last place searched. If Application.Current or its
				// Resources is null, the lookup goes straight to the exception.
				if(Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue)) {
					return appValue;
				}
				throw new InvalidOperationException("StaticResource not found for key " + key);
			}
		}
	}
}
