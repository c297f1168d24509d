/*
 * Builds the row layout for the patient payment list, one row per pay split: a five-column grid of
 * equal-width star columns whose first, third and fifth columns hold a fixed caption and two bound
 * labels. The bound labels read PatSplitDisplayName and SplitAmt from the object the list view
 * sets as the row's binding context, so the item type must expose those property names.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Common {
    /// <summary>
    /// Page that is used to display all the attributes of a patient payment and allow the ability to edit and add splits
    /// </summary>
	public partial class PatientPaymentPage : PageBase {
        #region Public Methods

        /// <summary>
        ///  Returns a grid that will be used for the DataTemplate of the listview
        ///  Grid contains five columns holding a caption, the paysplit description and the paysplit amount
        /// </summary>
        /// <returns></returns>
        public Grid LoadDataTemplate() {
            // A new grid is created on every call, so calling this once per row gives each row its
            // own views instead of one shared instance.
            Grid gridPayment = new Grid();

            #region Definition Buidling
            // Each of the five columns takes one star, so each gets a fifth of the width left
            // after padding and column spacing. Columns two and four hold no child and act as gaps
            // between the labels.
            ColumnDefinition coldef = new ColumnDefinition();
            coldef.Width = new GridLength(1, GridUnitType.Star);
            gridPayment.ColumnDefinitions.Add(coldef);

            ColumnDefinition coldef1 = new ColumnDefinition();
            coldef1.Width = new GridLength(1, GridUnitType.Star);
            gridPayment.ColumnDefinitions.Add(coldef1);

            ColumnDefinition coldef2 = new ColumnDefinition();
            coldef2.Width = new GridLength(1, GridUnitType.Star);
            gridPayment.ColumnDefinitions.Add(coldef2);

            ColumnDefinition coldef3 = new ColumnDefinition();
            coldef3.Width = new GridLength(1, GridUnitType.Star);
            gridPayment.ColumnDefinitions.Add(coldef3);

            ColumnDefinition coldef4 = new ColumnDefinition();
            coldef4.Width = new GridLength(1, GridUnitType.Star);
            gridPayment.ColumnDefinitions.Add(coldef4);
            #endregion

            #region Content Building
            // With 15 on every side, a 330-wide row leaves 300 for the columns before column
            // spacing, about 60 per column.
            gridPayment.Padding = new Thickness(15,15,15,15);

            #region Column 1
            // The colour cast assumes the application resource under this key holds a Color.
            Label labelPaidForLbl = new Label {
                Text = "Paid For:",
                TextColor = (Color)Application.Current.Resources["colorLabelDark"],
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            Grid.SetColumn(labelPaidForLbl, 0);
            gridPayment.Children.Add(labelPaidForLbl);
            #endregion

            #region Column 3
            Label labelPaySplitDescript = new Label {
                TextColor = (Color)Application.Current.Resources["colorLabelDark"],
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Italic,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            // The path resolves against the row's binding context rather than the page, so each
            // row shows its own split's name.
            labelPaySplitDescript.SetBinding(Label.TextProperty, new Binding("PatSplitDisplayName"));
            Grid.SetColumn(labelPaySplitDescript,2);
            gridPayment.Children.Add(labelPaySplitDescript);
            #endregion

            #region Column 5
            // The extra right padding, added to the grid's own padding, keeps the end-aligned
            // amount further from the row's right edge.
            Label labelPaySplitAmount = new Label {
                TextColor = (Color)Application.Current.Resources["colorLabelDark"],
                Padding = new Thickness(0,0,15,0),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Italic,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            // The C format uses the current culture's currency, so a SplitAmt of 12.5 shows as
            // $12.50 under en-US.
            labelPaySplitAmount.SetBinding(Label.TextProperty, new Binding("SplitAmt", stringFormat: "{0:C}"));
            Grid.SetColumn(labelPaySplitAmount, 4);
            gridPayment.Children.Add(labelPaySplitAmount);
            #endregion
            #endregion

            return gridPayment;
        }

        #endregion Public Methods
    }
}
