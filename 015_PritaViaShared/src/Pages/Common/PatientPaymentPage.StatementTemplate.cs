/*
 * Builds the templated view for a patient's statement in code: a column of three currency rows, an
 * open-statement button, and a note area. LoadStatementTemplate assembles the layout and calls
 * CreateStatementRow for each row; both fetch colors and converters through GetStaticResource,
 * which checks page resources before application resources. The displayed values come from
 * TemplateBinding paths rooted at BindingContext, so the view shows data only when it is hosted in
 * a control template whose templated parent has a RowStatement.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Base.Methods;
using PritaVia.Shared.ViewModels;
using WeldaNex;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml.Diagnostics;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    public partial class PatientPaymentPage : PageBase
    {
		///<summary>Builds the statement summary: balance rows, the open statement button and the statement note.</summary>
		private View LoadStatementTemplate() {
			StackLayout stackLayoutRoot=new StackLayout { Orientation=StackOrientation.Horizontal };
			StackLayout stackLayoutRows=new StackLayout { Orientation=StackOrientation.Vertical };
			stackLayoutRows.Children.Add(CreateStatementRow("Balance","BindingContext.RowStatement.BalTotal"));
			stackLayoutRows.Children.Add(CreateStatementRow("Insurance Est.","BindingContext.RowStatement.InsEst"));
			stackLayoutRows.Children.Add(CreateStatementRow("Patient Bal. Est.","BindingContext.RowStatement.BalanceEst"));
			stackLayoutRoot.Children.Add(stackLayoutRows);
			Button buttonOpenStatement=new Button {
				Text="Open Statement",
				Margin=new Thickness(15)
			};
			// The command parameter comes from the templated parent, so the command receives that
			// parent's binding context, which holds the statement row.
			buttonOpenStatement.SetBinding(Button.CommandParameterProperty,new TemplateBinding("BindingContext"));
			// The command itself is resolved against the page (source:this), not the templated
			// parent, so OpenStatement must exist on the page's binding context.
			buttonOpenStatement.SetBinding(Button.CommandProperty,new Binding("BindingContext.OpenStatement",source:this));
			stackLayoutRoot.Children.Add(buttonOpenStatement);
			StackLayout stackLayoutNote=new StackLayout();
			Label labelNoteTitle=new Label {
				Text="Note:",
				HorizontalOptions=LayoutOptions.FillAndExpand,
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				FontAttributes=FontAttributes.Bold,
				VerticalTextAlignment=TextAlignment.Start,
				HorizontalTextAlignment=TextAlignment.Start,
				TextColor=(Color)GetStaticResource("colorLabelDark")
			};
			// The title and the note text bind visibility through the same converter on
			// DocumentCurNote, so they show or hide together.
			labelNoteTitle.SetBinding(VisualElement.IsVisibleProperty,
				new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",converter:(IValueConverter)GetStaticResource("StringIsNotNullOrEmptyConverter")));
			stackLayoutNote.Children.Add(labelNoteTitle);
			Label labelNote=new Label {
				HorizontalOptions=LayoutOptions.FillAndExpand,
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				VerticalTextAlignment=TextAlignment.Start,
				HorizontalTextAlignment=TextAlignment.Start,
				TextColor=(Color)GetStaticResource("colorLabelDark")
			};
			labelNote.SetBinding(Label.TextProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote"));
			labelNote.SetBinding(VisualElement.IsVisibleProperty,
				new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",converter:(IValueConverter)GetStaticResource("StringIsNotNullOrEmptyConverter")));
			stackLayoutNote.Children.Add(labelNote);
			stackLayoutRoot.Children.Add(stackLayoutNote);
			return stackLayoutRoot;
		}

		///<summary>One horizontal row with a bold title and a currency value bound to the given path.</summary>
		private StackLayout CreateStatementRow(string title,string path) {
			StackLayout stackLayoutRow=new StackLayout {
				Orientation=StackOrientation.Horizontal,
				HorizontalOptions=LayoutOptions.FillAndExpand
			};
			Label labelTitle=new Label {
				Text=title,
				HorizontalOptions=LayoutOptions.FillAndExpand,
				FontAttributes=FontAttributes.Bold,
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				VerticalTextAlignment=TextAlignment.Center,
				HorizontalTextAlignment=TextAlignment.Center,
				TextColor=(Color)GetStaticResource("colorLabelDark")
			};
			stackLayoutRow.Children.Add(labelTitle);
			Label labelValue=new Label {
				HorizontalOptions=LayoutOptions.FillAndExpand,
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				VerticalTextAlignment=TextAlignment.Center,
				HorizontalTextAlignment=TextAlignment.Center,
				TextColor=(Color)GetStaticResource("colorLabelDark")
			};
			// The "C" format uses the current culture; for example, 1234.5 shows as $1,234.50
			// under en-US.
			labelValue.SetBinding(Label.TextProperty,new TemplateBinding(path,stringFormat:"{0:C}"));
			stackLayoutRow.Children.Add(labelValue);
			return stackLayoutRow;
		}

		///<summary>Looks a resource up in the page first, then in the application.</summary>
		private object GetStaticResource(string key) {
			// A page without its own dictionary may have null Resources, and checking first avoids
			// a null reference. Page entries take precedence over application entries with the
			// same key.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			// A key found in neither dictionary makes this indexer throw KeyNotFoundException
			// rather than return null.
			return Application.Current.Resources[key];
		}
	}
}
