/*
 * Builds the page for editing a statement or a payment, and builds its collapsible list row
 * template in code. The constructors set a view model as the binding context. LoadRowTemplate then
 * puts together a header picked by device idiom and a body with a statement section and a
 * payment-splits section, each shown only when its bound data is present. Header labels bind to
 * row properties by path, and every style, converter and control template here is fetched by key
 * through GetResource, which falls back from page to application resources.
 */
using PritaVia.Base;
using WeldaNex;
using WeldaNex.SmsService;
using WeldaNex.PritaVia.Mobile;
using PritaVia.Shared.Pages.Common;
using PritaVia.Shared.Pages.Other;
using PritaVia.Shared.UIHelper;
using PritaVia.Shared.VM;
using PritaVia.Shared.VM.Patients;
using PritaVia.Shared.VM.Payment;
using PritaVia.Shared.VM.Patients.Payment;
using PritaVia.Shared.VM.Payment;
using Plugin.Media;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base.VM;
using static PritaVia.Shared.UIHelper.Helper;
using PritaVia.Shared.Pages.Common.CreditCard;
using PritaVia.Base.Enum;
using PritaVia.Shared.Pages.Common.Patient.PatientInfo;
using WeldaNex.PritaVia.Mobile;

namespace PritaVia.Shared.Pages.Common {
  /// <summary>
  /// Reusable view for editing both a statement and payment.
  /// </summary>
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class PatientPaymentPage:PageBase {
    #region Methods - constructors

    /// <summary>
    /// The other constructors chain to this one so that InitializeComponent runs before
    /// BindingContext is assigned.
    /// </summary>
    public PatientPaymentPage() => InitializeComponent();

    public PatientPaymentPage(bool isNew,long statementNum) : this() {
      // The view model receives the statement number and the isNew flag unchanged.
      BindingContext = new PatientPaymentPageVM(isNew,statementNum);
    }

    public PatientPaymentPage(bool isNew,Payment payment) : this() {
      BindingContext = new PatientPaymentPageVM(isNew,payment);
    }

    #endregion Methods - constructors

    #region Methods - row template

    ///<summary>Builds one collapsable row of the list. The header shows the row summary and the collapsed part shows the statement or the payment splits.</summary>
    private ODCollapsableView LoadRowTemplate() {
      ODCollapsableView collapsableView=new ODCollapsableView();
      // Both headers are built up front, and the cast to View returns whichever one matches the
      // running idiom.
      collapsableView.SetValue(ODCollapsableView.HeaderViewProperty,(View)new OnIdiom<View> {
        Tablet=CreateTabletHeader(),
        Phone=CreatePhoneHeader(),
      });
      StackLayout stackLayout=new StackLayout {
        BackgroundColor=(Color)GetResource("colorLight"),
        VerticalOptions=LayoutOptions.StartAndExpand,
        Padding=Device.Idiom==TargetIdiom.Phone ? new Thickness(0) : new Thickness(15),
      };
      ContentView contentViewStatement=new ContentView {
        ControlTemplate=(ControlTemplate)GetResource("StatementRow"),
      };
      // The statement section is visible only while RowStatement is non-null.
      contentViewStatement.SetBinding(VisualElement.IsVisibleProperty,
        new Binding("RowStatement",converter:(IValueConverter)GetResource("ObjectIsNotNullConverter")));
      stackLayout.Children.Add(contentViewStatement);
      ContentView contentViewPayment=new ContentView {
        ControlTemplate=(ControlTemplate)GetResource("PaymentRow"),
      };
      // The payment section needs a non-empty ListPaySplits, so a row with an empty split list
      // hides it. A row with both a statement and splits shows both sections.
      contentViewPayment.SetBinding(VisualElement.IsVisibleProperty,
        new Binding("ListPaySplits",converter:(IValueConverter)GetResource("EnumberableIsNotNullOrEmptyConverter")));
      stackLayout.Children.Add(contentViewPayment);
      collapsableView.SetValue(ODCollapsableView.CollapsedViewProperty,stackLayout);
      return collapsableView;
    }

    private Grid CreateTabletHeader() {
      Grid grid=new Grid { Padding=new Thickness(15) };
      // Five equal star columns hold the date, row type, name, pay method and amount.
      for(int i=0;i<5;i++) {
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
      }
      Label labelDate=CreateHeaderLabel("Date",GetDateConverter(),0);
      labelDate.LineBreakMode=LineBreakMode.TailTruncation;
      grid.Children.Add(labelDate);
      grid.Children.Add(CreateHeaderLabel("RowType",(IValueConverter)GetResource("EnumToDescriptionConverter"),1));
      grid.Children.Add(CreateHeaderLabel("Name",null,2));
      grid.Children.Add(CreateHeaderLabel("PayMethod",null,3));
      // The amount sits in the last column with 15 units of right padding.
      grid.Children.Add(CreateAmountLabel(4,15));
      return grid;
    }

    private Grid CreatePhoneHeader() {
      Grid grid=new Grid { Padding=new Thickness(0) };
      // The phone layout drops the name and pay method columns, leaving three: date, type and
      // amount.
      for(int i=0;i<3;i++) {
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
      }
      Label labelDate=CreateHeaderLabel("Date",GetDateConverter(),0);
      labelDate.LineBreakMode=LineBreakMode.TailTruncation;
      grid.Children.Add(labelDate);
      grid.Children.Add(CreateHeaderLabel("RowType",(IValueConverter)GetResource("EnumToDescriptionConverter"),1));
      grid.Children.Add(CreateAmountLabel(2,5));
      return grid;
    }

    private Label CreateHeaderLabel(string path,IValueConverter converter,int column) {
      Label label=new Label {
        FontAttributes=FontAttributes.Bold,
        FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
        VerticalTextAlignment=TextAlignment.Center,
        HorizontalOptions=LayoutOptions.FillAndExpand,
        HorizontalTextAlignment=TextAlignment.Center,
        TextColor=(Color)GetResource("colorLabel"),
      };
      // The binding resolves against the row's own BindingContext. A null converter passes the
      // value through unchanged.
      label.SetBinding(Label.TextProperty,new Binding(path,converter:converter));
      Grid.SetColumn(label,column);
      return label;
    }

    private Label CreateAmountLabel(int column,double paddingRight) {
      Label label=new Label {
        HorizontalTextAlignment=TextAlignment.End,
        HorizontalOptions=LayoutOptions.FillAndExpand,
        Padding=new Thickness(0,0,paddingRight,0),
        FontAttributes=FontAttributes.Bold,
        FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
        VerticalTextAlignment=TextAlignment.Center,
        TextColor=(Color)GetResource("colorLabel"),
      };
      // The C format renders Amt as currency for the current culture, so under en-US 12.5 becomes
      // "$12.50".
      label.SetBinding(Label.TextProperty,new Binding("Amt",stringFormat:"{0:C}"));
      Grid.SetColumn(label,column);
      return label;
    }

    ///<summary>Phones use the shorter date format.</summary>
    private IValueConverter GetDateConverter() {
      return (IValueConverter)GetResource(Device.Idiom==TargetIdiom.Phone ? "ToShorterDateConverter" : "ToShortDateConverter");
    }

    ///<summary>Looks the key up in the page resources first and then in the application resources.</summary>
    private object GetResource(string key) {
      // Page resources are checked first, so a page key hides an application key with the same
      // name.
      if(Resources!=null && Resources.TryGetValue(key,out object value)) {
        return value;
      }
      if(Application.Current!=null && Application.Current.Resources.TryGetValue(key,out value)) {
        return value;
      }
      // Reference-type casts of a missing key give null, but callers that unbox the result to
      // Color throw instead, so color keys must exist.
      return null;
    }

    #endregion Methods - row template
  }
}
