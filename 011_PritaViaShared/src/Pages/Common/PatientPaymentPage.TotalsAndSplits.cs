/*
 * Builds the patient payment page's left-side summary grid and the rows that show individual pay
 * splits. The constructor clears leftSideGrid and rebuilds it in code as two equal columns, with
 * bold captions in row 0 and empty italic labels under them in row 1. GetPaySplitTemplate returns
 * a template that creates a fresh row for each split item and binds it to that item's display name
 * and amount. Totals is a private holder of four amounts and their sum.
 */
using PritaVia.Base;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase
	{
        /// <summary>
        /// Number of equal star-width columns the constructor gives leftSideGrid; it is read only
        /// by the loop that creates them.
        /// </summary>
        private int _leftSideColumnCount;

		public PatientPaymentPage()
		{
			InitializeComponent ();
            Title = MobResources.GetString("PAT_PAYMENT");
            // The command bound to ButBackground receives this page as its parameter.
            ButBackground.CommandParameter = this;
            _leftSideColumnCount = 2;
            // Clearing first drops any columns and children that InitializeComponent created from
            // XAML, so the code-built layout is not added on top of them.
            leftSideGrid.ColumnDefinitions.Clear();
            leftSideGrid.Children.Clear();
            // With two star columns, each column takes half of the grid's width.
            for(int i=0;i<_leftSideColumnCount;i++)
            {
                leftSideGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1,GridUnitType.Star) });
            }
            // Children.Add(view, left, top) takes the column first, so this caption goes to column
            // 0, row 0. The grid has no row definitions, so rows are created implicitly as
            // children are placed.
            leftSideGrid.Children.Add(new Label()
                                      {
                                          Text = "Paid For:",
                                          LineBreakMode = LineBreakMode.WordWrap,
                                          FontAttributes = FontAttributes.Bold,
                                          FontSize = Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                                          VerticalTextAlignment = TextAlignment.Center,
                                          HorizontalTextAlignment = TextAlignment.Center,
                                          HorizontalOptions = LayoutOptions.FillAndExpand,
                                          TextColor = (Color)Resources["colorLabelDark"],
                                          Margin = new Thickness(0,0,15,0),
                                          Padding = new Thickness(15,0,0,0),
                                      },0,0);
            // This is a blank placeholder in column 0, row 1, under "Paid For:". Nothing shown
            // here gives it text later.
            leftSideGrid.Children.Add(new Label()
                                      {
                                          Text = "",
                                          LineBreakMode = LineBreakMode.WordWrap,
                                          FontAttributes = FontAttributes.Italic,
                                          FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                                          VerticalTextAlignment = TextAlignment.Center,
                                          HorizontalTextAlignment = TextAlignment.Center,
                                          HorizontalOptions = LayoutOptions.FillAndExpand,
                                          TextColor = (Color)Resources["colorLabelDark"]
                                      },0,1);
            // Column 1, row 0. End alignment keeps the "Amount:" caption against the right edge of
            // its half.
            leftSideGrid.Children.Add(new Label()
                                      {
                                          Text = "Amount:",
                                          LineBreakMode = LineBreakMode.WordWrap,
                                          FontAttributes = FontAttributes.Bold,
                                          FontSize = Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                                          VerticalTextAlignment = TextAlignment.Center,
                                          HorizontalTextAlignment = TextAlignment.End,
                                          HorizontalOptions = LayoutOptions.FillAndExpand,
                                          TextColor = (Color)Resources["colorLabelDark"],
                                          Margin = new Thickness(15,0,0,0)
                                      },1,0);
            // This is a blank placeholder in column 1, row 1, under "Amount:".
            leftSideGrid.Children.Add(new Label()
            {
                Text = "",
                LineBreakMode = LineBreakMode.WordWrap,
                FontAttributes = FontAttributes.Italic,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = (Color)Resources["colorLabelDark"]
            }, 1, 1);
        }

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

        ///<summary>Row template for a pay split: a "Paid For:" caption, the split's display name and its amount.</summary>
        private DataTemplate GetPaySplitTemplate()
        {
            // The factory runs once for each row the list creates, so every row gets its own
            // labels. Each binding resolves against that row's item.
            return new DataTemplate(() =>
            {
                Grid grid = new Grid() { Padding = new Thickness(15) };
                // Five equal columns give each column a fifth of the row. Only columns 0, 2 and 4
                // receive labels, so columns 1 and 3 stay empty as spacing.
                for(int i=0;i<5;i++)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1,GridUnitType.Star) });
                }
                grid.Children.Add(new Label()
                                  {
                                      Text = "Paid For:",
                                      LineBreakMode = LineBreakMode.TailTruncation,
                                      FontAttributes = FontAttributes.Bold,
                                      FontSize = Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                                      VerticalTextAlignment = TextAlignment.Center,
                                      HorizontalTextAlignment = TextAlignment.Center,
                                      HorizontalOptions = LayoutOptions.FillAndExpand,
                                      TextColor = (Color)Resources["colorLabelDark"]
                                  },0,0);
                Label labelName = new Label()
                {
                    FontAttributes = FontAttributes.Italic,
                    FontSize = Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = (Color)Resources["colorLabelDark"]
                };
                // The bound item must expose PatSplitDisplayName. If it does not, the label stays
                // empty and no error is raised.
                labelName.SetBinding(Label.TextProperty,"PatSplitDisplayName");
                grid.Children.Add(labelName,2,0);
                Label labelAmount = new Label()
                {
                    Padding = new Thickness(0,0,15,0),
                    FontAttributes = FontAttributes.Italic,
                    FontSize = Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = (Color)Resources["colorLabelDark"]
                };
                // "{0:C}" formats SplitAmt as currency using the current culture. For example,
                // 12.5 is shown as $12.50 under en-US.
                labelAmount.SetBinding(Label.TextProperty,new Binding("SplitAmt",stringFormat:"{0:C}"));
                grid.Children.Add(labelAmount,4,0);
                return grid;
            });
        }

        /// <summary>
        /// Holds four decimal amounts; only BalTotal is derived from them.
        /// </summary>
        private class Totals
        {
            public decimal Owed;
            public decimal PaidIns;
            public decimal PaidPat;
            public decimal WriteOffEst;
            /// <summary>
            /// Adds all four fields as stored, so each field's sign decides its effect. For
            /// example, Owed 100, PaidIns -60, PaidPat -20 and WriteOffEst -10 give 10.
            /// </summary>
            public decimal BalTotal => Owed  +PaidIns + PaidPat + WriteOffEst;
        }
	}
}
