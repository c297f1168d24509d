/*
 * Builds a control template for one statement: a row of three currency totals, a button that runs
 * the OpenStatement command, and a note section. Every displayed value is read through a
 * TemplateBinding from the templated parent's BindingContext.RowStatement, while the command comes
 * from the BindingContext of _patientPaymentPage. Colors and the converter are looked up in the
 * page's resources first and then in the application's.
 */
namespace PritaVia.Shared.Pages.Common
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using PritaVia.Base;

	public partial class PatientPaymentPage : PageBase
	{
		///<summary>Builds the template that shows the statement summary, the open statement button and the statement note.</summary>
		private ControlTemplate CreateStatementTemplate()
		{
			// The factory runs each time the template is applied, so each templated element gets
			// its own controls and bindings.
			return new ControlTemplate(() =>
			{
				StackLayout summaryStack = new StackLayout()
				{
					Orientation = StackOrientation.Horizontal,
					Children = {
						CreateSummaryColumn("Balance", "BindingContext.RowStatement.BalTotal"),
						CreateSummaryColumn("Insurance Est.", "BindingContext.RowStatement.InsEst"),
						CreateSummaryColumn("Patient Bal. Est.", "BindingContext.RowStatement.BalanceEst")
					}
				};
				Button openStatementButton = new Button()
				{
					Text = "Open Statement",
					Margin = new Thickness(15)
				};
				// The parameter is the templated parent's own BindingContext, so the command
				// receives that element's context rather than the page's.
				openStatementButton.SetBinding(Button.CommandParameterProperty, new TemplateBinding("BindingContext"));
				// Unlike the other bindings, this is a plain Binding with an explicit source, so
				// OpenStatement is resolved on the BindingContext of _patientPaymentPage and not
				// on the templated parent.
				openStatementButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OpenStatement", source: _patientPaymentPage));
				Label currentNoteHeaderLbl = new Label()
				{
					Text = "Note:",
					HorizontalOptions = LayoutOptions.FillAndExpand,
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					FontAttributes = FontAttributes.Bold,
					VerticalTextAlignment = TextAlignment.Start,
					HorizontalTextAlignment = TextAlignment.Start,
					TextColor = (Color)GetStaticResource("colorLabelDark")
				};
				// The header and the note text bind visibility to the same path through the same
				// converter, so they always show or hide together.
				currentNoteHeaderLbl.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",
					converter: (IValueConverter)GetStaticResource("StringIsNotNullOrEmptyConverter")));
				Label currentNoteLbl = new Label()
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					VerticalTextAlignment = TextAlignment.Start,
					HorizontalTextAlignment = TextAlignment.Start,
					TextColor = (Color)GetStaticResource("colorLabelDark")
				};
				currentNoteLbl.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.RowStatement.DocumentCurNote"));
				currentNoteLbl.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",
					converter: (IValueConverter)GetStaticResource("StringIsNotNullOrEmptyConverter")));
				StackLayout noteStack = new StackLayout()
				{
					Children = {
						currentNoteHeaderLbl,
						currentNoteLbl
					}
				};
				// The children stack top to bottom: the totals row, then the button, then the
				// note.
				return new StackLayout()
				{
					Orientation = StackOrientation.Vertical,
					Children = {
						summaryStack,
						openStatementButton,
						noteStack
					}
				};
			});
		}

		///<summary>Returns a column with a bold caption above a currency value bound to the given path.</summary>
		private StackLayout CreateSummaryColumn(string caption, string valuePath)
		{
			Label captionLbl = new Label()
			{
				Text = caption,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = (Color)GetStaticResource("colorLabelDark")
			};
			Label valueLbl = new Label()
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = (Color)GetStaticResource("colorLabelDark")
			};
			// The "C" format uses the current culture's currency, so under en-US a value of 12.5
			// shows as $12.50.
			valueLbl.SetBinding(Label.TextProperty, new TemplateBinding(valuePath, stringFormat: "{0:C}"));
			return new StackLayout()
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children = {
					captionLbl,
					valueLbl
				}
			};
		}

		///<summary>Looks up a resource in this page first, then in the application.</summary>
		private object GetStaticResource(string key)
		{
			// A page may have no resource dictionary, so null is checked before the lookup. A key
			// missing from the page falls through to the application dictionary, whose indexer
			// throws KeyNotFoundException if the key is absent there too.
			if(Resources != null && Resources.TryGetValue(key, out object value))
			{
				return value;
			}
			return Application.Current.Resources[key];
		}
	}
}
