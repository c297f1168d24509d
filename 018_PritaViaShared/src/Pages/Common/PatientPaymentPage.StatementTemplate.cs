/*
 * Builds, in code, the control template for the statement part of the patient payment page: three
 * currency amounts, a button that opens the statement, and a note that shows only when its text is
 * not empty. CreateStatementTemplate assembles the layout and calls CreateAmountColumn once per
 * amount. Both look up colors and the converter through GetStaticResource, which checks the page's
 * resources before the application's. Template bindings read through the templated control's
 * BindingContext, while the button's command binds to the page itself.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
[XamlCompilation (XamlCompilationOptions.Compile )]
	[XamlFilePath("Pages\\Common\\PatientPayment\\PatientPaymentPage.xaml")]
	public partial class PatientPaymentPage : PageBase
	{
		///<summary>Builds the template that shows the statement amounts, the button that opens the statement and the statement note.</summary>
		private ControlTemplate CreateStatementTemplate()
		{
			// The factory lambda runs each time the template is applied, so every templated
			// control gets its own fresh set of views.
			return new ControlTemplate(() => {
				StackLayout stackLayoutMain=new StackLayout { Orientation=StackOrientation.Vertical };
				StackLayout stackLayoutAmounts=new StackLayout { Orientation=StackOrientation.Horizontal };
				stackLayoutAmounts.Children.Add(CreateAmountColumn("Balance","BindingContext.RowStatement.BalTotal"));
				stackLayoutAmounts.Children.Add(CreateAmountColumn("Insurance Est.","BindingContext.RowStatement.InsEst"));
				stackLayoutAmounts.Children.Add(CreateAmountColumn("Patient Bal. Est.","BindingContext.RowStatement.BalanceEst"));
				stackLayoutMain.Children.Add(stackLayoutAmounts);
				Button buttonOpenStatement=new Button {
					Text="Open Statement",
					Margin=new Thickness(15)
				};
				// The parameter is the templated control's BindingContext, so the command receives
				// the item being shown, not the page.
				buttonOpenStatement.SetBinding(Button.CommandParameterProperty,new TemplateBinding("BindingContext"));
				// With source:this the path resolves on this page, so OpenStatement is read from
				// the page's BindingContext rather than from the templated item.
				buttonOpenStatement.SetBinding(Button.CommandProperty,new Binding("BindingContext.OpenStatement",source:this));
				stackLayoutMain.Children.Add(buttonOpenStatement);
				StackLayout stackLayoutNote=new StackLayout();
				Label labelNoteTitle=new Label {
					Text="Note:",
					HorizontalOptions=LayoutOptions.FillAndExpand,
					FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
					FontAttributes=FontAttributes.Bold,
					VerticalTextAlignment=TextAlignment.Start,
					HorizontalTextAlignment=TextAlignment.Start,
					TextColor=(Color)GetStaticResource("colorLabel")
				};
				// The title and the note text bind visibility to the same note value, so the
				// "Note:" heading disappears together with an empty or null note.
				labelNoteTitle.SetBinding(VisualElement.IsVisibleProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",
					converter:(IValueConverter)GetStaticResource("StringIsNotNullOrEmptyConverter")));
				stackLayoutNote.Children.Add(labelNoteTitle);
				Label labelNote=new Label {
					HorizontalOptions=LayoutOptions.FillAndExpand,
					FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
					VerticalTextAlignment=TextAlignment.Start,
					HorizontalTextAlignment=TextAlignment.Start,
					TextColor=(Color)GetStaticResource("colorLabel")
				};
				labelNote.SetBinding(Label.TextProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote"));
				labelNote.SetBinding(VisualElement.IsVisibleProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",
					converter:(IValueConverter)GetStaticResource("StringIsNotNullOrEmptyConverter")));
				stackLayoutNote.Children.Add(labelNote);
				stackLayoutMain.Children.Add(stackLayoutNote);
				return stackLayoutMain;
			});
		}

		///<summary>A column with a bold title above an amount shown as currency.</summary>
		private StackLayout CreateAmountColumn(string title,string amountPath)
		{
			StackLayout stackLayoutColumn=new StackLayout {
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
				TextColor=(Color)GetStaticResource("colorLabel")
			};
			stackLayoutColumn.Children.Add(labelTitle);
			Label labelAmount=new Label {
				HorizontalOptions=LayoutOptions.FillAndExpand,
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				VerticalTextAlignment=TextAlignment.Center,
				HorizontalTextAlignment=TextAlignment.Center,
				TextColor=(Color)GetStaticResource("colorLabel")
			};
			// The "{0:C}" format uses the current culture's currency, so a value of 12.5 shows as
			// "$12.50" under en-US.
			labelAmount.SetBinding(Label.TextProperty,new TemplateBinding(amountPath,stringFormat:"{0:C}"));
			stackLayoutColumn.Children.Add(labelAmount);
			return stackLayoutColumn;
		}

		///<summary>Looks a resource up in the page first and then in the application.</summary>
		private object GetStaticResource(string key)
		{
			// The page may have no resource dictionary, and TryGetValue lets a missing key fall
			// through to the application lookup.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			// A key found in neither dictionary makes this indexer throw rather than return null.
			return Application.Current.Resources[key];
		}
	}
}
