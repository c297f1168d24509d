/*
 * Builds, in code, the item template for the patient payment list. Each row is a collapsable view
 * whose header is a grid of bound labels, five columns on tablets and three on phones, chosen
 * through OnIdiom. Its collapsed part holds a statement view and a pay splits view, each with its
 * own visibility binding. CreateHeaderLabel makes the header labels, and GetResource supplies
 * converters, colors and control templates, checking page resources before application resources.
 */
using PritaVia.Base.Controls;
using PritaVia.Base.Forms;
using PritaVia.Base.XControls;
using PritaVia.Shared.vmPatientPayment;
using WeldaNex;
using WeldaNex.xCharting;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PritaVia.Base.PageBase
	{
		public PatientPaymentPage()
		{
			InitializeComponent();
		}

		///<summary>Builds one collapsable row of the payment list. The header shows the row's summary, the collapsed part shows the statement or the pay splits.</summary>
		private object LoadPaymentItemTemplate()
		{
			// Read once when the template is built, so the date converter and collapsed padding
			// are fixed then, while the header grid itself is picked per idiom by OnIdiom.
			bool isPhone=Device.Idiom==TargetIdiom.Phone;
			IValueConverter dateConverter=(IValueConverter)(isPhone ? GetResource("ToShorterDateConverter") : GetResource("ToShortDateConverter"));
			IValueConverter enumConverter=(IValueConverter)GetResource("EnumToDescriptionConverter");
			//Tablet header
			Grid gridTablet=new Grid { Padding=new Thickness(15) };
			// Labels are placed by column index 0 to 4, so this count must stay one above the
			// highest index used.
			for(int i=0;i<5;i++) {
				gridTablet.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
			}
			Label labelDateTablet=CreateHeaderLabel(0,"Date",dateConverter);
			labelDateTablet.LineBreakMode=LineBreakMode.TailTruncation;
			gridTablet.Children.Add(labelDateTablet);
			gridTablet.Children.Add(CreateHeaderLabel(1,"RowType",enumConverter));
			gridTablet.Children.Add(CreateHeaderLabel(2,"Name"));
			gridTablet.Children.Add(CreateHeaderLabel(3,"PayMethod"));
			// No converter, only the currency format, so a bound 125.5 shows as currency in the
			// current culture, right aligned with 15 units of right padding.
			Label labelAmtTablet=CreateHeaderLabel(4,"Amt",null,"{0:C}");
			labelAmtTablet.HorizontalTextAlignment=TextAlignment.End;
			labelAmtTablet.Padding=new Thickness(0,0,15,0);
			gridTablet.Children.Add(labelAmtTablet);
			//Phone header
			Grid gridPhone=new Grid { Padding=new Thickness(0) };
			// The phone header drops Name and PayMethod, so Amt moves to column 2.
			for(int i=0;i<3;i++) {
				gridPhone.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
			}
			Label labelDatePhone=CreateHeaderLabel(0,"Date",dateConverter);
			labelDatePhone.LineBreakMode=LineBreakMode.TailTruncation;
			gridPhone.Children.Add(labelDatePhone);
			gridPhone.Children.Add(CreateHeaderLabel(1,"RowType",enumConverter));
			Label labelAmtPhone=CreateHeaderLabel(2,"Amt",null,"{0:C}");
			labelAmtPhone.HorizontalTextAlignment=TextAlignment.End;
			labelAmtPhone.Padding=new Thickness(0,0,5,0);
			gridPhone.Children.Add(labelAmtPhone);
			OnIdiom<View> headerView=new OnIdiom<View> { Tablet=gridTablet,Phone=gridPhone };
			//Collapsed content
			StackLayout stackCollapsed=new StackLayout {
				BackgroundColor=(Color)GetResource("colorLight2"),
				VerticalOptions=LayoutOptions.StartAndExpand,
				Padding=isPhone ? new Thickness(0) : new Thickness(15),
			};
			ContentView contentStatement=new ContentView { ControlTemplate=(ControlTemplate)GetResource("StatementRow") };
			// Visibility is bound to RowStatement through the ObjectIsNotNullConverter resource.
			contentStatement.SetBinding(VisualElement.IsVisibleProperty,new Binding("RowStatement",BindingMode.Default,(IValueConverter)GetResource("ObjectIsNotNullConverter")));
			stackCollapsed.Children.Add(contentStatement);
			ContentView contentPayment=new ContentView { ControlTemplate=(ControlTemplate)GetResource("PaymentRow") };
			// This binding is independent of the statement one, so both views, or neither, can
			// show at once.
			contentPayment.SetBinding(VisualElement.IsVisibleProperty,new Binding("ListPaySplits",BindingMode.Default,(IValueConverter)GetResource("EnumberableIsNotNullOrEmptyConverter")));
			stackCollapsed.Children.Add(contentPayment);
			PritaVia.Base.ODCollapsableView collapsableView=new PritaVia.Base.ODCollapsableView();
			collapsableView.SetValue(PritaVia.Base.ODCollapsableView.HeaderViewProperty,(View)headerView);
			collapsableView.SetValue(PritaVia.Base.ODCollapsableView.CollapsedViewProperty,stackCollapsed);
			return collapsableView;
		}

		///<summary>Creates a bold, centered, medium sized header label bound to the given path and placed in the given grid column.</summary>
		private Label CreateHeaderLabel(int column,string path,IValueConverter converter=null,string stringFormat=null)
		{
			Label label=new Label {
				FontAttributes=FontAttributes.Bold,
				FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
				VerticalTextAlignment=TextAlignment.Center,
				HorizontalOptions=LayoutOptions.FillAndExpand,
				HorizontalTextAlignment=TextAlignment.Center,
				TextColor=(Color)GetResource("colorLabelDark"),
			};
			// The converter runs before the string format is applied.
			label.SetBinding(Label.TextProperty,new Binding(path,BindingMode.Default,converter,null,stringFormat));
			// The column is set as an attached property here, so callers only add the label to the
			// grid's Children.
			Grid.SetColumn(label,column);
			return label;
		}

		///<summary>Looks up a resource on this page first, then in the application's resources.</summary>
		private object GetResource(string key)
		{
			// Page keys win over application keys with the same name.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			// The ResourceDictionary indexer throws KeyNotFoundException for a missing key, and
			// callers' casts throw on a value of the wrong type.
			return Application.Current.Resources[key];
		}
	}
}
