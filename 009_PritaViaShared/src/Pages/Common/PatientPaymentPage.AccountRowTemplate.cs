/*
 * Builds, in code, the view for one payment row of the patient payment page. A header grid of five
 * equal columns shows the row's bound date, row type, name, pay method and amount. A collapsed
 * area holds the statement and pay split templates, each shown or hidden by a binding on the row's
 * data. Converters, colors and templates come from GetStaticResource, which checks the page's
 * resources before the application's.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
		///<summary>Builds one collapsible payment row: a five column header and a collapsed area with the statement and pay split details.</summary>
		private View LoadPaymentRowTemplate()
		{
			ODCollapsableView collapsableView=new ODCollapsableView();
			Grid gridHeader=new Grid { Padding=new Thickness(15) };
			// Five equal star columns give each header label one fifth of the width;
			// CreateHeaderLabel is called with column indices 0 to 4 to match.
			for(int i=0;i<5;i++) {
				gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
			}
			Label labelDate=CreateHeaderLabel(new Binding("Date",converter:(IValueConverter)GetStaticResource("ToShortDateConverter")),0);
			// Tail truncation keeps a long date string inside its one-fifth column instead of
			// wrapping.
			labelDate.LineBreakMode=LineBreakMode.TailTruncation;
			gridHeader.Children.Add(labelDate);
			gridHeader.Children.Add(CreateHeaderLabel(new Binding("RowType",converter:(IValueConverter)GetStaticResource("EnumToDescriptionConverter")),1));
			gridHeader.Children.Add(CreateHeaderLabel(new Binding("Name"),2));
			gridHeader.Children.Add(CreateHeaderLabel(new Binding("PayMethod"),3));
			// The "{0:C}" format renders the amount as currency for the current culture, for
			// example 12.5 becomes "$12.50" under en-US.
			Label labelAmount=CreateHeaderLabel(new Binding("Amt",stringFormat:"{0:C}"),4);
			labelAmount.HorizontalTextAlignment=TextAlignment.End;
			labelAmount.Padding=new Thickness(0,0,15,0);
			gridHeader.Children.Add(labelAmount);
			collapsableView.SetValue(ODCollapsableView.HeaderViewProperty,gridHeader);
			StackLayout stackCollapsed=new StackLayout {
				BackgroundColor=(Color)GetStaticResource("colorLight2"),
				VerticalOptions=LayoutOptions.StartAndExpand,
				Padding=new Thickness(15),
			};
			ContentView viewStatement=new ContentView { ControlTemplate=(ControlTemplate)GetStaticResource("StatementRow") };
			// Visibility follows RowStatement through the ObjectIsNotNullConverter resource.
			viewStatement.SetBinding(VisualElement.IsVisibleProperty,new Binding("RowStatement",converter:(IValueConverter)GetStaticResource("ObjectIsNotNullConverter")));
			stackCollapsed.Children.Add(viewStatement);
			ContentView viewPaySplits=new ContentView { ControlTemplate=(ControlTemplate)GetStaticResource("PaymentRow") };
			// Visibility follows ListPaySplits through the EnumberableIsNotNullOrEmptyConverter
			// resource.
			viewPaySplits.SetBinding(VisualElement.IsVisibleProperty,new Binding("ListPaySplits",converter:(IValueConverter)GetStaticResource("EnumberableIsNotNullOrEmptyConverter")));
			stackCollapsed.Children.Add(viewPaySplits);
			collapsableView.SetValue(ODCollapsableView.CollapsedViewProperty,stackCollapsed);
			return collapsableView;
		}

		/// <summary>
		/// Returns a bold, centered label bound to the given binding and assigned to the given grid
		/// column; the caller must still add it to the grid.
		/// </summary>
		private Label CreateHeaderLabel(BindingBase binding,int column)
		{
			Label label=new Label {
				FontAttributes=FontAttributes.Bold,
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				VerticalTextAlignment=TextAlignment.Center,
				HorizontalOptions=LayoutOptions.FillAndExpand,
				HorizontalTextAlignment=TextAlignment.Center,
				TextColor=(Color)GetStaticResource("colorLabelDark"),
			};
			label.SetBinding(Label.TextProperty,binding);
			Grid.SetColumn(label,column);
			return label;
		}

		private object GetStaticResource(string key)
		{
			// Page resources are checked first, so a page-level key hides an application-level key
			// of the same name.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
				return value;
			}
			// Returns null when neither dictionary holds the key.
			return null;
		}
	}
}
