/*
 * Builds, in code, the view used for each row group of a list: a coloured header frame holding a
 * bold, truncated description, above a one-row grid of five cells for fee, primary insurance,
 * secondary insurance, discount and patient amounts. CreateRowGroupTemplate wraps
 * CreateRowGroupView in a DataTemplate, CreateRowGroupView calls AddAmountCell once per column,
 * and every colour, style and corner radius comes through GetResource. The labels bind by property
 * name to the item's BindingContext.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TpRowGroupTemplate : ContentViewBase // If there is no partial defined, compilation of XAML UI and C# code will fail.
    {
        public TpRowGroupTemplate()
        {
            InitializeComponent(); // Initialize XAML UI
        }

        /// <summary>Template for one row group: a header with the description, followed by a grid of fee, insurance, discount and patient amounts.</summary>
        private DataTemplate CreateRowGroupTemplate()
        {
            // The factory overload makes Xamarin.Forms call CreateRowGroupView for each item it
            // renders, so every row group gets its own view tree, bound to that item.
            return new DataTemplate(CreateRowGroupView);
        }

        private object CreateRowGroupView()
        {
            Label labelDescription = new Label();
            Grid.SetColumn(labelDescription, 0);
            // Only a path is given, so the source is whatever BindingContext the template
            // receives, which needs a Description property.
            labelDescription.SetBinding(Label.TextProperty, nameof(TpRowX.Description));
            // Tail truncation keeps a long description on a single header line.
            labelDescription.LineBreakMode = LineBreakMode.TailTruncation;
            labelDescription.FontAttributes = FontAttributes.Bold;
            labelDescription.VerticalTextAlignment = TextAlignment.Center;
            labelDescription.HorizontalTextAlignment = TextAlignment.Start;
            labelDescription.TextColor = (Color)GetResource("colorLight");
            Grid gridHeader = new Grid();
            gridHeader.Children.Add(labelDescription);
            Frame frameHeader = new Frame
            {
                BackgroundColor = (Color)GetResource("colorSecondary"),
                Padding = new Thickness(3),
                Margin = new Thickness(0),
                CornerRadius = 0,
                HasShadow = false,
                Content = gridHeader
            };
            Grid gridAmounts = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(10),
                RowSpacing = 10,
                ColumnSpacing = 10
            };
            gridAmounts.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Five columns with the same star weight; the 4 is only relative, so each column gets
            // one fifth of the width left after spacing.
            for (int i = 0; i < 5; i++)
            {
                gridAmounts.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            }
            // Column indexes 0 to 4 must stay within the five definitions above; the first cell
            // has no left margin, the others use 1 on every side.
            AddAmountCell(gridAmounts, 0, "Fee", nameof(TpRowX.FeeDisplayStr), new Thickness(0, 1, 1, 1));
            AddAmountCell(gridAmounts, 1, "PriIns", nameof(TpRowX.PriInsDisplayStr), new Thickness(1));
            AddAmountCell(gridAmounts, 2, "SecIns", nameof(TpRowX.SecInsDisplayStr), new Thickness(1));
            AddAmountCell(gridAmounts, 3, "Discount", nameof(TpRowX.DiscountDisplayStr), new Thickness(1));
            AddAmountCell(gridAmounts, 4, "Pat", nameof(TpRowX.PatDisplayStr), new Thickness(1));
            StackLayout stackLayout = new StackLayout();
            stackLayout.Children.Add(frameHeader);
            stackLayout.Children.Add(gridAmounts);
            Frame frame = new Frame
            {
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                CornerRadius = (float)GetResource("cornerRadius"),
                IsClippedToBounds = true,
                Content = stackLayout
            };
            return frame;
        }

        private void AddAmountCell(Grid grid, int column, string header, string bindingPath, Thickness margin)
        {
            // The header is fixed text, while the value label below binds bindingPath to the
            // template item.
            Label labelHeader = new Label
            {
                Text = header,
                Style = (Style)GetResource("GridHeaderLabel")
            };
            Label labelValue = new Label();
            labelValue.SetBinding(Label.TextProperty, bindingPath);
            labelValue.TextColor = (Color)GetResource("colorLabel");
            labelValue.Padding = new Thickness(3);
            StackLayout stackLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Margin = margin,
                Padding = new Thickness(0)
            };
            stackLayout.Children.Add(labelHeader);
            stackLayout.Children.Add(labelValue);
            Frame frame = new Frame
            {
                Style = (Style)GetResource("GridFrame"),
                Content = stackLayout
            };
            // Places the cell in the given column of row 0, the only row defined.
            grid.Children.Add(frame, column, 0);
        }

        private object GetResource(string key)
        {
            // The view's own Resources are searched first, so a local key overrides an application
            // key with the same name.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // For a missing key, callers casting to Color or float unbox null and throw
            // NullReferenceException; the Style casts just yield null.
            return null;
        }
    }
}
