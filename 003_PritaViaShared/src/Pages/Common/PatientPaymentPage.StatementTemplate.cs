/*
 * Builds a statement summary view in code: a row of three currency amounts, an "Open Statement"
 * button and an optional note. Every amount, the note and the button's parameter come from
 * TemplateBinding paths under BindingContext.RowStatement, so the view shows data only when hosted
 * in a ControlTemplate whose templated parent has that context. Colors and converters are looked
 * up through FindStaticResource, which checks the page's resources first and then the
 * application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : Base.PageBase {

		public PatientPaymentPage () {
            // InitializeComponent loads the page's XAML, including any page-level Resources that
            // FindStaticResource checks first.
            InitializeComponent();
        }

		///<summary>Builds the statement summary: the three amount columns, the button that opens the statement and the statement note.</summary>
		private View LoadStatementTemplate() {
			StackLayout stackMain=new StackLayout {
				Orientation=StackOrientation.Vertical
			};
			StackLayout stackAmounts=new StackLayout {
				Orientation=StackOrientation.Horizontal
			};
			// All three columns use FillAndExpand, so they share the row's spare width.
			stackAmounts.Children.Add(CreateAmountColumn("Balance","BindingContext.RowStatement.BalTotal"));
			stackAmounts.Children.Add(CreateAmountColumn("Insurance Est.","BindingContext.RowStatement.InsEst"));
			stackAmounts.Children.Add(CreateAmountColumn("Patient Bal. Est.","BindingContext.RowStatement.BalanceEst"));
			stackMain.Children.Add(stackAmounts);
			Button buttonOpenStatement=new Button {
				Text="Open Statement",
				Margin=new Thickness(15)
			};
			// The parameter is the templated parent's BindingContext, the statement item itself.
			// The command binds with an explicit source, _patientPaymentPage, so OpenStatement is
			// resolved there rather than on the item.
			buttonOpenStatement.SetBinding(Button.CommandParameterProperty,new TemplateBinding("BindingContext"));
			buttonOpenStatement.SetBinding(Button.CommandProperty,new Binding("BindingContext.OpenStatement",source:_patientPaymentPage));
			stackMain.Children.Add(buttonOpenStatement);
			StackLayout stackNote=new StackLayout();
			Label labelNoteTitle=new Label {
				Text="Note:",
				HorizontalOptions=LayoutOptions.FillAndExpand,
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				FontAttributes=FontAttributes.Bold,
				VerticalTextAlignment=TextAlignment.Start,
				HorizontalTextAlignment=TextAlignment.Start,
				TextColor=(Color)FindStaticResource("colorLabel")
			};
			// The title and the note bind the same path through the same converter, so both appear
			// or hide together when the note is null or empty.
			labelNoteTitle.SetBinding(VisualElement.IsVisibleProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",
				converter:(IValueConverter)FindStaticResource("StringIsNotNullOrEmptyConverter")));
			stackNote.Children.Add(labelNoteTitle);
			Label labelNote=new Label {
				HorizontalOptions=LayoutOptions.FillAndExpand,
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				VerticalTextAlignment=TextAlignment.Start,
				HorizontalTextAlignment=TextAlignment.Start,
				TextColor=(Color)FindStaticResource("colorLabel")
			};
			labelNote.SetBinding(Label.TextProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote"));
			labelNote.SetBinding(VisualElement.IsVisibleProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",
				converter:(IValueConverter)FindStaticResource("StringIsNotNullOrEmptyConverter")));
			stackNote.Children.Add(labelNote);
			stackMain.Children.Add(stackNote);
			return stackMain;
		}

		///<summary>A column with a bold title above an amount shown as currency.</summary>
		private StackLayout CreateAmountColumn(string title,string amountPath) {
			StackLayout stackColumn=new StackLayout {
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
				TextColor=(Color)FindStaticResource("colorLabel")
			};
			stackColumn.Children.Add(labelTitle);
			Label labelAmount=new Label {
				HorizontalOptions=LayoutOptions.FillAndExpand,
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				VerticalTextAlignment=TextAlignment.Center,
				HorizontalTextAlignment=TextAlignment.Center,
				TextColor=(Color)FindStaticResource("colorLabel")
			};
			// "{0:C}" formats with the current culture's currency, e.g. 1234.5 shows as
			// "$1,234.50" under en-US.
			labelAmount.SetBinding(Label.TextProperty,new TemplateBinding(amountPath,stringFormat:"{0:C}"));
			stackColumn.Children.Add(labelAmount);
			return stackColumn;
		}

		///<summary>Looks up a resource in the page's resources first, then in the application's.</summary>
		private object FindStaticResource(string key) {
			// Checking the page first lets a page-level key take precedence over an application
			// key with the same name.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			// The dictionary indexer throws when the key is absent here too, so a missing resource
			// fails while the view is being built.
			return Application.Current.Resources[key];
		}
    }
}
