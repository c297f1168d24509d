/*
 * Builds the patient payment page's Home toolbar item and, in code, a statement template. The
 * template shows three currency amounts, a button that opens the statement and an optional note.
 * Every value is read through TemplateBinding from the templated parent's
 * BindingContext.RowStatement. Colors and converters come from FindResource, which looks in the
 * page's resources first and then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.Enum.Common.TwainPage;
using PritaVia.Shared.Events.Common;
using PritaVia.Shared.Models.Common.TwainPage;
using PritaVia.Shared.Models.Common.GalleryPage;
using PritaVia.Shared.Helpers;
using PritaVia.Shared.Converters;
using PritaVia.Shared.Services;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Extensions;
using PritaVia.Shared.Pages.Common.Base;
using PritaVia.Shared.RealmModels;
using Newtonsoft.Json;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[XamlFilePath("Pages\\Common\\PatientPayment\\PatientPaymentPage.xaml")]
	public partial class PatientPaymentPage : PageBase {
		public PatientPaymentPage() {
			// To process ToolbarItems
			AppShell appShell = Application.Current.MainPage as AppShell;
			// The Home item is only added when the app's main page is an AppShell; otherwise the
			// page has no extra toolbar item.
			if (appShell != null) {
				ToolbarItem newToolbarItem = new ToolbarItem { Text = "Home", IconImageSource = appShell.MasterPage.HomeIconImageSource };
				// The leading double slash asks Shell for an absolute route, so Home replaces the
				// navigation stack rather than pushing onto it.
				newToolbarItem.Clicked += (s, e) => appShell.GoToAsync_GlobalWithCheckNavigationStack("//" + nameof(HomePage));
				ToolbarItems.Add(newToolbarItem);
			}
			// Instantiate the page
			InitializeComponent();
		}

		#region Delegates
		protected override void OnAppearing() {
			base.OnAppearing();

		}

		protected override void OnDisappearing() {
			base.OnDisappearing();
		}
		#endregion

		#region Template Functions
		private View LoadStatementTemplate() {
			StackLayout statementLayout = new StackLayout { Orientation = StackOrientation.Vertical };
			StackLayout amountsLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
			// Each column reads its value from the templated parent's BindingContext.RowStatement,
			// so the parent's binding context must expose RowStatement with these properties.
			amountsLayout.Children.Add(CreateAmountLayout("Balance", "BindingContext.RowStatement.BalTotal"));
			amountsLayout.Children.Add(CreateAmountLayout("Insurance Est.", "BindingContext.RowStatement.InsEst"));
			amountsLayout.Children.Add(CreateAmountLayout("Patient Bal. Est.", "BindingContext.RowStatement.BalanceEst"));
			statementLayout.Children.Add(amountsLayout);
			Button buttonOpenStatement = new Button { Text = "Open Statement", Margin = new Thickness(15) };
			// The parameter is the templated parent's own BindingContext, while the command comes
			// from the BindingContext of _patientPaymentPage, so the row's data reaches a command
			// owned by that page.
			buttonOpenStatement.SetBinding(Button.CommandParameterProperty, new TemplateBinding("BindingContext"));
			buttonOpenStatement.SetBinding(Button.CommandProperty, new Binding("BindingContext.OpenStatement", source: _patientPaymentPage));
			statementLayout.Children.Add(buttonOpenStatement);
			StackLayout noteLayout = new StackLayout();
			Label labelNoteTitle = new Label {
				Text = "Note:",
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				FontAttributes = FontAttributes.Bold,
				VerticalTextAlignment = TextAlignment.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = (Color)FindResource("colorLabelDark")
			};
			// The title and the note text share the same source and converter, so they are shown
			// or hidden together.
			labelNoteTitle.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding("BindingContext.RowStatement.DocumentCurNote", converter: (IValueConverter)FindResource("StringIsNotNullOrEmptyConverter")));
			noteLayout.Children.Add(labelNoteTitle);
			Label labelNote = new Label {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				VerticalTextAlignment = TextAlignment.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = (Color)FindResource("colorLabelDark")
			};
			labelNote.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.RowStatement.DocumentCurNote"));
			labelNote.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding("BindingContext.RowStatement.DocumentCurNote", converter: (IValueConverter)FindResource("StringIsNotNullOrEmptyConverter")));
			noteLayout.Children.Add(labelNote);
			statementLayout.Children.Add(noteLayout);
			return statementLayout;
		}

		private View CreateAmountLayout(string title, string amountPath) {
			StackLayout amountLayout = new StackLayout { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.FillAndExpand };
			Label labelTitle = new Label {
				Text = title,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = (Color)FindResource("colorLabelDark")
			};
			amountLayout.Children.Add(labelTitle);
			Label labelAmount = new Label {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = (Color)FindResource("colorLabelDark")
			};
			// The C format uses the current culture, so 12.5 shows as that culture's currency,
			// such as $12.50 under en-US.
			labelAmount.SetBinding(Label.TextProperty, new TemplateBinding(amountPath, stringFormat: "{0:C}"));
			amountLayout.Children.Add(labelAmount);
			return amountLayout;
		}

		private object FindResource(string key) {
			// Page resources take precedence, so a key defined both here and in the application
			// resolves to the page's value.
			if (Resources != null && Resources.TryGetValue(key, out object value)) {
				return value;
			}
			// A key missing from both dictionaries is not caught here, so the error comes from the
			// application dictionary's lookup.
			return Application.Current.Resources[key];
		}
		#endregion
	}
}
