/*
 * Builds, in code, the expandable view for one account row in the tablet layout of the patient
 * payment page. LoadDataTemplate puts a bold five-column header, bound to the row's date, row
 * type, name, pay method and amount, together with a details stack into an ODCollapsableView. The
 * details stack holds a statement view and a payment view, whose visibility is bound through
 * converters. Converters and control templates are looked up by key in the application resources.
 */
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Common {
	public partial class PatientPaymentPage : PageBase {
		private sealed partial class AccountRowTabletTemplate {
			internal object LoadDataTemplate() {
				Grid gridHeader=new Grid();
				gridHeader.Padding=new Thickness(15);
				// Five equal star columns give each header label a fifth of the row width, and the
				// column indexes 0 to 4 passed to CreateHeaderLabel must stay within them.
				gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
				Label labelDate=CreateHeaderLabel("Date",(IValueConverter)GetResourceValue("ToShortDateConverter"),null,0);
				labelDate.LineBreakMode=LineBreakMode.TailTruncation;
				gridHeader.Children.Add(labelDate);
				Label labelRowType=CreateHeaderLabel("RowType",(IValueConverter)GetResourceValue("EnumToDescriptionConverter"),null,1);
				gridHeader.Children.Add(labelRowType);
				Label labelName=CreateHeaderLabel("Name",null,null,2);
				gridHeader.Children.Add(labelName);
				Label labelPayMethod=CreateHeaderLabel("PayMethod",null,null,3);
				gridHeader.Children.Add(labelPayMethod);
				// The "{0:C}" format shows the amount as currency in the current culture, so 12.5
				// becomes $12.50 under en-US.
				Label labelAmount=CreateHeaderLabel("Amt",null,"{0:C}",4);
				// This overrides the centered alignment set by CreateHeaderLabel, and the right
				// padding keeps the amount off the row edge.
				labelAmount.HorizontalTextAlignment=TextAlignment.End;
				labelAmount.Padding=new Thickness(0,0,15,0);
				gridHeader.Children.Add(labelAmount);
				StackLayout stackDetails=new StackLayout();
				// A dynamic resource re-applies the color if the "colorLight2" entry is replaced
				// at runtime.
				stackDetails.SetDynamicResource(VisualElement.BackgroundColorProperty,"colorLight2");
				stackDetails.VerticalOptions=LayoutOptions.StartAndExpand;
				stackDetails.Padding=new Thickness(15);
				ContentView contentStatement=new ContentView();
				contentStatement.SetDynamicResource(TemplatedView.ControlTemplateProperty,"StatementRow");
				// Visibility follows the row's RowStatement through the converter stored under
				// "ObjectIsNotNullConverter".
				contentStatement.SetBinding(VisualElement.IsVisibleProperty,
					new Binding("RowStatement",converter:(IValueConverter)GetResourceValue("ObjectIsNotNullConverter")));
				stackDetails.Children.Add(contentStatement);
				ContentView contentPayment=new ContentView();
				contentPayment.SetDynamicResource(TemplatedView.ControlTemplateProperty,"PaymentRow");
				contentPayment.SetBinding(VisualElement.IsVisibleProperty,
					new Binding("ListPaySplits",converter:(IValueConverter)GetResourceValue("EnumberableIsNotNullOrEmptyConverter")));
				stackDetails.Children.Add(contentPayment);
				ODCollapsableView collapsableView=new ODCollapsableView();
				collapsableView.SetValue(ODCollapsableView.HeaderViewProperty,gridHeader);
				collapsableView.SetValue(ODCollapsableView.CollapsedViewProperty,stackDetails);
				return collapsableView;
			}

			private static Label CreateHeaderLabel(string path,IValueConverter converter,string stringFormat,int column) {
				Label label=new Label();
				// The path is resolved against each row's BindingContext, and a null converter or
				// format leaves the bound value unconverted.
				label.SetBinding(Label.TextProperty,new Binding(path,converter:converter,stringFormat:stringFormat));
				label.FontAttributes=FontAttributes.Bold;
				label.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
				label.VerticalTextAlignment=TextAlignment.Center;
				label.HorizontalOptions=LayoutOptions.FillAndExpand;
				label.HorizontalTextAlignment=TextAlignment.Center;
				label.SetDynamicResource(Label.TextColorProperty,"colorLabelDark");
				Grid.SetColumn(label,column);
				return label;
			}

			private static object GetResourceValue(string key) {
				object value=null;
				// When there is no current application, no resource dictionary or no such key,
				// this returns null, and the caller's cast passes null on.
				Application.Current?.Resources?.TryGetValue(key,out value);
				return value;
			}
		}
	}
}
