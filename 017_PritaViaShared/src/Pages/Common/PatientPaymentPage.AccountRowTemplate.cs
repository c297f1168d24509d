/*
 * Builds in code the view for one row of the patient payment list: a header that depends on the
 * device idiom, and a body the row can expand to show. LoadDataTemplate gets its colors and
 * converters through GetStaticResource, makes each header cell with CreateHeaderLabel, and puts
 * the header and body into an ODCollapsableView. GetStaticResource throws when a key is missing,
 * so every key used here must exist in the page or application resources before the template is
 * built.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Common {
	public partial class PatientPaymentPage : PageBase {

		///<summary>Builds the collapsible row used by the payment list's DataTemplate.</summary>
		private object LoadDataTemplate() {
			Color colorLabelDark=(Color)GetStaticResource("colorLabelDark");
			// The idiom is read once, when the template is built: phones get
			// "ToShorterDateConverter" and all other idioms get "ToShortDateConverter".
			IValueConverter dateConverter=(IValueConverter)GetStaticResource(
				Device.Idiom==TargetIdiom.Phone ? "ToShorterDateConverter" : "ToShortDateConverter");
			IValueConverter enumToDescriptionConverter=(IValueConverter)GetStaticResource("EnumToDescriptionConverter");
			//Tablet header
			Grid gridTablet=new Grid() {
				Padding=new Thickness(15),
				ColumnDefinitions={
					new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) },
					new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) },
					new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) },
					new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) },
					new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) },
				},
			};
			// The tablet header has five equal columns, 0 to 4. Tail truncation cuts a long date
			// short instead of wrapping it.
			Label labelDateTablet=CreateHeaderLabel(new Binding("Date",converter:dateConverter),0,colorLabelDark);
			labelDateTablet.LineBreakMode=LineBreakMode.TailTruncation;
			gridTablet.Children.Add(labelDateTablet);
			gridTablet.Children.Add(CreateHeaderLabel(new Binding("RowType",converter:enumToDescriptionConverter),1,colorLabelDark));
			gridTablet.Children.Add(CreateHeaderLabel(new Binding("Name"),2,colorLabelDark));
			gridTablet.Children.Add(CreateHeaderLabel(new Binding("PayMethod"),3,colorLabelDark));
			// "{0:C}" formats Amt as currency in the current culture, so 12.5 shows as "$12.50"
			// under en-US. It is right-aligned with 15 units of right padding.
			Label labelAmtTablet=CreateHeaderLabel(new Binding("Amt",stringFormat:"{0:C}"),4,colorLabelDark);
			labelAmtTablet.HorizontalTextAlignment=TextAlignment.End;
			labelAmtTablet.Padding=new Thickness(0d,0d,15d,0d);
			gridTablet.Children.Add(labelAmtTablet);
			//Phone header
			Grid gridPhone=new Grid() {
				Padding=new Thickness(0),
				ColumnDefinitions={
					new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) },
					new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) },
					new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) },
				},
			};
			// The phone header keeps only date, type and amount in three equal columns. Name and
			// PayMethod are not shown, and the amount gets 5 units of right padding instead of 15.
			Label labelDatePhone=CreateHeaderLabel(new Binding("Date",converter:dateConverter),0,colorLabelDark);
			labelDatePhone.LineBreakMode=LineBreakMode.TailTruncation;
			gridPhone.Children.Add(labelDatePhone);
			gridPhone.Children.Add(CreateHeaderLabel(new Binding("RowType",converter:enumToDescriptionConverter),1,colorLabelDark));
			Label labelAmtPhone=CreateHeaderLabel(new Binding("Amt",stringFormat:"{0:C}"),2,colorLabelDark);
			labelAmtPhone.HorizontalTextAlignment=TextAlignment.End;
			labelAmtPhone.Padding=new Thickness(0d,0d,5d,0d);
			gridPhone.Children.Add(labelAmtPhone);
			// Desktop and Tablet share the same gridTablet instance.
			OnIdiom<View> headerView=new OnIdiom<View>() {
				Tablet=gridTablet,
				Phone=gridPhone,
				Desktop=gridTablet,
			};
			//Expanded content
			ContentView contentViewStatement=new ContentView() {
				ControlTemplate=(ControlTemplate)GetStaticResource("StatementRow"),
			};
			// The statement block shows only when RowStatement is non-null. The payment block
			// shows only when ListPaySplits has items, so an expanded row can show both blocks,
			// one, or none.
			contentViewStatement.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("RowStatement",converter:(IValueConverter)GetStaticResource("ObjectIsNotNullConverter")));
			ContentView contentViewPayment=new ContentView() {
				ControlTemplate=(ControlTemplate)GetStaticResource("PaymentRow"),
			};
			contentViewPayment.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("ListPaySplits",converter:(IValueConverter)GetStaticResource("EnumberableIsNotNullOrEmptyConverter")));
			StackLayout collapsedView=new StackLayout() {
				BackgroundColor=(Color)GetStaticResource("colorLight2"),
				VerticalOptions=LayoutOptions.StartAndExpand,
				Padding=Device.Idiom==TargetIdiom.Phone ? new Thickness(0) : new Thickness(15),
			};
			collapsedView.Children.Add(contentViewStatement);
			collapsedView.Children.Add(contentViewPayment);
			ODCollapsableView collapsableView=new ODCollapsableView();
			// The cast to View uses OnIdiom's conversion, which picks the grid for the running
			// idiom.
			collapsableView.SetValue(ODCollapsableView.HeaderViewProperty,(View)headerView);
			collapsableView.SetValue(ODCollapsableView.CollapsedViewProperty,collapsedView);
			return collapsableView;
		}

		///<summary>Creates a bold, centered header label bound to the given binding and placed in the given grid column.</summary>
		private static Label CreateHeaderLabel(BindingBase binding,int column,Color textColor) {
			Label label=new Label {
				FontAttributes=FontAttributes.Bold,
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				VerticalTextAlignment=TextAlignment.Center,
				HorizontalOptions=LayoutOptions.FillAndExpand,
				HorizontalTextAlignment=TextAlignment.Center,
				TextColor=textColor,
			};
			label.SetBinding(Label.TextProperty,binding);
			Grid.SetColumn(label,column);
			return label;
		}

		///<summary>Looks up a resource in the page's resources, then in the application's resources.</summary>
		private object GetStaticResource(string key) {
			// Page resources are searched first, so a page key overrides an application key with
			// the same name.
			if(Resources.TryGetValue(key,out object value)) {
				return value;
			}
			// If Application.Current is null, only the page resources are searched.
			if(Application.Current!=null && Application.Current.Resources.TryGetValue(key,out value)) {
				return value;
			}
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}

}
