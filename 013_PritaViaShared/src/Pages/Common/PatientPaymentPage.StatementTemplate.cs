/*
 * Builds, in code, the statement part of the patient payment page: a row of three currency totals,
 * a button that runs the page's statement command and a note shown only when the statement has
 * text. Every value is read through template bindings, so the view works only inside a control
 * template whose parent carries the statement row. Styling values are looked up first in the page
 * resources and then application-wide. The back button is routed to ValidateClose rather than
 * closing the page directly.
 */
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using PritaVia.Base;
using PritaVia.Base.Pages;
using PritaVia.Base.Pages.Common;
using PritaVia.Shared.ViewModels.Common.PatientPayment;
using Xamarin.Forms;
using WeldaNex;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage:PageBase {
		/// <summary>
		/// Each channel is divided by 256.0, so a byte maps just under its usual fraction: 54
		/// becomes about 0.211 and 255 would become about 0.996, never 1.0.
		/// </summary>
		List<Color> _listColors=new List<Color>() { new Color(54 / 256.0, 120 / 256.0, 187 / 256.0),new Color(158 / 256.0, 205 / 256.0, 85 / 256.0),new Color(150 / 256.0, 100 / 256.0, 193 / 256.0),new Color(228 / 256.0, 114 / 256.0, 45 / 256.0) };
		public PatientPaymentPage() {
			InitializeComponent();
		}

		/// <summary>
		/// Returning true marks the back press as handled, so the platform does not pop the page
		/// itself.
		/// </summary>
		protected override bool OnBackButtonPressed() {
			ValidateClose();
			return true;
		}

		///<summary>Builds the statement template: the totals, the button that opens the statement and the statement note.</summary>
		private View LoadStatementTemplate() {
			StackLayout stackRoot=new StackLayout() { Orientation=StackOrientation.Vertical };
			StackLayout stackTotals=new StackLayout() { Orientation=StackOrientation.Horizontal };
			stackTotals.Children.Add(CreateTotalColumn("Balance","BindingContext.RowStatement.BalTotal"));
			stackTotals.Children.Add(CreateTotalColumn("Insurance Est.","BindingContext.RowStatement.InsEst"));
			stackTotals.Children.Add(CreateTotalColumn("Patient Bal. Est.","BindingContext.RowStatement.BalanceEst"));
			stackRoot.Children.Add(stackTotals);
			Button butOpenStatement=new Button() { Text="Open Statement",Margin=new Thickness(15) };
			// The parameter is the templated parent's context, the statement row. The command
			// itself comes from the page's own BindingContext through source:this, because the row
			// does not hold it.
			butOpenStatement.SetBinding(Button.CommandParameterProperty,new TemplateBinding("BindingContext"));
			butOpenStatement.SetBinding(Button.CommandProperty,new Binding("BindingContext.OpenStatement",source:this));
			stackRoot.Children.Add(butOpenStatement);
			StackLayout stackNote=new StackLayout();
			Label labelNoteTitle=new Label() { Text="Note:" };
			// The caption and the note text use the same path and converter, so both hide together
			// when the note is null or empty.
			labelNoteTitle.SetBinding(VisualElement.IsVisibleProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",
				converter:(IValueConverter)GetStaticResource("StringIsNotNullOrEmptyConverter")));
			labelNoteTitle.HorizontalOptions=LayoutOptions.FillAndExpand;
			labelNoteTitle.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
			labelNoteTitle.FontAttributes=FontAttributes.Bold;
			labelNoteTitle.VerticalTextAlignment=TextAlignment.Start;
			labelNoteTitle.HorizontalTextAlignment=TextAlignment.Start;
			labelNoteTitle.TextColor=(Color)GetStaticResource("colorLabelDark");
			stackNote.Children.Add(labelNoteTitle);
			Label labelNote=new Label();
			labelNote.SetBinding(Label.TextProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote"));
			labelNote.SetBinding(VisualElement.IsVisibleProperty,new TemplateBinding("BindingContext.RowStatement.DocumentCurNote",
				converter:(IValueConverter)GetStaticResource("StringIsNotNullOrEmptyConverter")));
			labelNote.HorizontalOptions=LayoutOptions.FillAndExpand;
			labelNote.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
			labelNote.VerticalTextAlignment=TextAlignment.Start;
			labelNote.HorizontalTextAlignment=TextAlignment.Start;
			labelNote.TextColor=(Color)GetStaticResource("colorLabelDark");
			stackNote.Children.Add(labelNote);
			stackRoot.Children.Add(stackNote);
			return stackRoot;
		}

		///<summary>A column with a bold caption above a currency value bound through the template.</summary>
		private StackLayout CreateTotalColumn(string caption,string path) {
			StackLayout stackColumn=new StackLayout() { Orientation=StackOrientation.Vertical,HorizontalOptions=LayoutOptions.FillAndExpand };
			Label labelCaption=new Label() { Text=caption };
			labelCaption.HorizontalOptions=LayoutOptions.FillAndExpand;
			labelCaption.FontAttributes=FontAttributes.Bold;
			labelCaption.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
			labelCaption.VerticalTextAlignment=TextAlignment.Center;
			labelCaption.HorizontalTextAlignment=TextAlignment.Center;
			labelCaption.TextColor=(Color)GetStaticResource("colorLabelDark");
			stackColumn.Children.Add(labelCaption);
			Label labelValue=new Label();
			// The C format uses the current culture, so 1234.5 shows as $1,234.50 under en-US. The
			// string is applied only when the bound value is numeric.
			labelValue.SetBinding(Label.TextProperty,new TemplateBinding(path,stringFormat:"{0:C}"));
			labelValue.HorizontalOptions=LayoutOptions.FillAndExpand;
			labelValue.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
			labelValue.VerticalTextAlignment=TextAlignment.Center;
			labelValue.HorizontalTextAlignment=TextAlignment.Center;
			labelValue.TextColor=(Color)GetStaticResource("colorLabelDark");
			stackColumn.Children.Add(labelValue);
			return stackColumn;
		}

		private object GetStaticResource(string key) {
			// Page-level keys win over application keys with the same name. The null check covers
			// a page without its own dictionary.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			// The indexer throws KeyNotFoundException when neither dictionary has the key. The
			// casts at the call sites also fail if the stored value has the wrong type.
			return Application.Current.Resources[key];
		}
	}
}
