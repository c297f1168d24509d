/*
 * Builds the on-screen row used in the pay split list of the patient payment page.
 * CreatePaySplitRow lays out a five-column grid holding a fixed caption and two labels bound to
 * the row's binding context. Every label color comes from GetResourceColor, which checks the
 * page's resources before the application's.
 */
using PritaVia.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using WeldaNex;
using PritaVia.Base.Utilities;
using System.Drawing.Imaging;
using PritaVia.Base.Controls;
using PritaVia.Base.Utilities.CloudPayment;
using PritaVia.Shared.Utilities;
using PritaVia.Base.Utilities.CloudPayment.Responses;
using SelneNo.Controllers.Models.Payment;

namespace PritaVia.Shared.Pages.Common {
	public partial class PatientPaymentPage : PageBase {

		public PatientPaymentPage() : base(false) {
			InitializeComponent();
		}

		///<summary>Builds one row of the pay split list: a caption, the patient the split is for and the split amount.</summary>
		private object CreatePaySplitRow() {
			Grid gridRow=new Grid();
			gridRow.Padding=new Thickness(15);
			// Five equal star columns each take a fifth of the width left after padding; the
			// labels sit in columns 0, 2 and 4, so columns 1 and 3 act as empty spacers.
			for(int i=0;i<5;i++) {
				gridRow.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
			}
			Label labelPaidFor=new Label();
			labelPaidFor.Text="Paid For:";
			labelPaidFor.LineBreakMode=LineBreakMode.TailTruncation;
			labelPaidFor.FontAttributes=FontAttributes.Bold;
			labelPaidFor.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
			labelPaidFor.VerticalTextAlignment=TextAlignment.Center;
			labelPaidFor.HorizontalTextAlignment=TextAlignment.Center;
			labelPaidFor.HorizontalOptions=LayoutOptions.FillAndExpand;
			Grid.SetColumn(labelPaidFor,0);
			labelPaidFor.TextColor=GetResourceColor("colorLabelDark");
			gridRow.Children.Add(labelPaidFor);
			Label labelPatName=new Label();
			// No binding source is set here, so the text stays empty until a BindingContext with
			// this property is assigned to the row.
			labelPatName.SetBinding(Label.TextProperty,new Binding("PatSplitDisplayName"));
			labelPatName.FontAttributes=FontAttributes.Italic;
			labelPatName.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
			labelPatName.VerticalTextAlignment=TextAlignment.Center;
			labelPatName.HorizontalTextAlignment=TextAlignment.Center;
			labelPatName.HorizontalOptions=LayoutOptions.FillAndExpand;
			Grid.SetColumn(labelPatName,2);
			labelPatName.TextColor=GetResourceColor("colorLabelDark");
			gridRow.Children.Add(labelPatName);
			Label labelSplitAmt=new Label();
			// The "C" format uses the current culture, so under en-US a SplitAmt of 12.5 shows as
			// "$12.50".
			labelSplitAmt.SetBinding(Label.TextProperty,new Binding("SplitAmt",stringFormat:"{0:C}"));
			labelSplitAmt.Padding=new Thickness(0,0,15,0);
			labelSplitAmt.FontAttributes=FontAttributes.Italic;
			labelSplitAmt.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
			labelSplitAmt.HorizontalTextAlignment=TextAlignment.End;
			labelSplitAmt.VerticalTextAlignment=TextAlignment.Center;
			labelSplitAmt.HorizontalOptions=LayoutOptions.FillAndExpand;
			Grid.SetColumn(labelSplitAmt,4);
			labelSplitAmt.TextColor=GetResourceColor("colorLabelDark");
			gridRow.Children.Add(labelSplitAmt);
			return gridRow;
		}

		///<summary>Looks up a color resource on this page first, then in the application resources.</summary>
		private Color GetResourceColor(string key) {
			// A key defined on the page overrides the application-level key of the same name.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				// The cast throws if the stored resource is not a Color.
				return (Color)value;
			}
			// The indexer throws if the key is missing here too.
			return (Color)Application.Current.Resources[key];
		}
	}
}
