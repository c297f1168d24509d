/*
 * Shows a patient's payment details page. The split-taking constructor adds that split to
 * patPaymentColl. A row template built in code lays out each split's payer name and
 * currency-formatted amount, using a color taken from page or application resources.
 */
using Newtonsoft.Json.Linq;
using PritaVia.Shared.MessageBoxes;
using WeldaNex;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PritaVia.Shared.Pages.Common
{
	public partial class PatientPaymentPage : PritaVia.Base.PageBase
	{

		public PatientPaymentPage() : base()
		{
			InitializeComponent();
			Title = "Patient Payment Details";
		}

		/// <summary>
		/// Same setup as the parameterless constructor, then stores the given split in
		/// patPaymentColl once InitializeComponent has run.
		/// </summary>
		public PatientPaymentPage(PaymentSplit split) : base()
		{
			InitializeComponent();
			Title = "Patient payment details";
			patPaymentColl.Add(split);
		}

		///<summary>Row template for one payment split: who it was paid for and the split amount.</summary>
		private DataTemplate CreatePaymentSplitTemplate()
		{
			return new DataTemplate(() => {
				Grid grid = new Grid { Padding = new Thickness(15) };
				// Five equal star-width columns; content goes only in columns 0, 2 and 4, so
				// columns 1 and 3 stay empty as even spacing.
				for(int i = 0;i < 5;i++)
				{
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				}
				Label labelPaidFor = new Label
				{
					Text = "Paid For:",
					LineBreakMode = LineBreakMode.TailTruncation,
					FontAttributes = FontAttributes.Bold,
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextColor = GetLabelDarkColor()
				};
				Grid.SetColumn(labelPaidFor, 0);
				grid.Children.Add(labelPaidFor);
				Label labelName = new Label
				{
					FontAttributes = FontAttributes.Italic,
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextColor = GetLabelDarkColor()
				};
				// The binding path resolves against each row's binding context, which is the split
				// item the template is rendering.
				labelName.SetBinding(Label.TextProperty, "PatSplitDisplayName");
				Grid.SetColumn(labelName, 2);
				grid.Children.Add(labelName);
				Label labelAmount = new Label
				{
					Padding = new Thickness(0, 0, 15, 0),
					FontAttributes = FontAttributes.Italic,
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					TextColor = GetLabelDarkColor()
				};
				// {0:C} renders the amount in the current culture's currency format, e.g. 12.5
				// shows as $12.50 under en-US.
				labelAmount.SetBinding(Label.TextProperty, "SplitAmt", stringFormat: "{0:C}");
				Grid.SetColumn(labelAmount, 4);
				grid.Children.Add(labelAmount);
				return grid;
			});
		}

		private Color GetLabelDarkColor()
		{
			// Page-level resources take precedence; otherwise the application dictionary is used,
			// whose indexer throws if the key is missing there too.
			if(Resources != null && Resources.TryGetValue("colorLabelDark", out object value))
			{
				return (Color)value;
			}
			return (Color)Application.Current.Resources["colorLabelDark"];
		}

		/// <summary>
		/// Only defers to the base implementation.
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume();
		}
	}
}
