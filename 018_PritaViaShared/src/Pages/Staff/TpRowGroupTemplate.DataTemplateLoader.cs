/*
 * Builds a data template's visual tree in code: a rounded, clipped frame with a title bar whose
 * label binds to Description, above a one-row grid of five equal-width amount cells.
 * LoadDataTemplate assembles the tree and calls CreateGridCell once per amount column. Both
 * methods get their colors, styles and corner radius from FindResource, which searches
 * parentValues in order and then the application resources. Each call returns a new tree, and a
 * key that no source holds stops the build with a XamlParseException.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    public partial class TpRowGroupTemplate : global::PritaVia.Base.ContentViewBase
    {
        private sealed partial class DataTemplateLoader
        {
            internal object LoadDataTemplate()
            {
                var frameRoot = new Frame();
                frameRoot.Margin = new Thickness(5);
                frameRoot.Padding = new Thickness(0);
                // The resource must hold a boxed float, because unboxing a boxed double or int to
                // float throws InvalidCastException.
                frameRoot.CornerRadius = (float)FindResource("cornerRadius");
                // Clipping keeps the square-cornered title frame inside the rounded corners of
                // this outer frame.
                frameRoot.IsClippedToBounds = true;
                var stackLayoutRoot = new StackLayout();
                //Title row with the group description
                var frameTitle = new Frame();
                frameTitle.BackgroundColor = (Color)FindResource("colorSecondary");
                frameTitle.Padding = new Thickness(3);
                frameTitle.Margin = new Thickness(0);
                frameTitle.CornerRadius = 0f;
                frameTitle.HasShadow = false;
                var gridTitle = new Grid();
                var labelDescription = new Label();
                Grid.SetColumn(labelDescription, 0);
                // The path has no explicit source, so it resolves against the BindingContext each
                // templated item receives.
                labelDescription.SetBinding(Label.TextProperty, "Description");
                labelDescription.LineBreakMode = LineBreakMode.TailTruncation;
                labelDescription.FontAttributes = FontAttributes.Bold;
                labelDescription.VerticalTextAlignment = TextAlignment.Center;
                labelDescription.HorizontalTextAlignment = TextAlignment.Start;
                labelDescription.TextColor = (Color)FindResource("colorLight");
                gridTitle.Children.Add(labelDescription);
                frameTitle.Content = gridTitle;
                stackLayoutRoot.Children.Add(frameTitle);
                //Amounts grid
                var gridAmounts = new Grid();
                gridAmounts.Margin = new Thickness(0);
                gridAmounts.Padding = new Thickness(10);
                gridAmounts.RowSpacing = 10;
                gridAmounts.ColumnSpacing = 10;
                // A single auto-height row is defined because every amount cell sits in row 0.
                gridAmounts.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Each of the five columns has weight 4 out of a total of 20, so each one gets a
                // fifth of the width left after the 10-unit column spacing.
                for (int i = 0; i < 5; i++)
                {
                    gridAmounts.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                }
                // The first cell has a left margin of 0 and the others have 1 on every side, so
                // only the first cell's content sits flush with the left edge of its frame.
                gridAmounts.Children.Add(CreateGridCell(0, new Thickness(0, 1, 1, 1), "Fee", "FeeDisplayStr"));
                gridAmounts.Children.Add(CreateGridCell(1, new Thickness(1), "PriIns", "PriInsDisplayStr"));
                gridAmounts.Children.Add(CreateGridCell(2, new Thickness(1), "SecIns", "SecInsDisplayStr"));
                gridAmounts.Children.Add(CreateGridCell(3, new Thickness(1), "Discount", "DiscountDisplayStr"));
                gridAmounts.Children.Add(CreateGridCell(4, new Thickness(1), "Pat", "PatDisplayStr"));
                stackLayoutRoot.Children.Add(gridAmounts);
                frameRoot.Content = stackLayoutRoot;
                return frameRoot;
            }

            /// <summary>
            /// Places a styled frame in the given column of row 0. The frame holds a fixed header
            /// label and a value label bound to bindingPath on the item's BindingContext.
            /// </summary>
            private Frame CreateGridCell(int column, Thickness margin, string header, string bindingPath)
            {
                var frame = new Frame();
                Grid.SetRow(frame, 0);
                Grid.SetColumn(frame, column);
                frame.Style = (Style)FindResource("GridFrame");
                var stackLayout = new StackLayout();
                stackLayout.BackgroundColor = Color.White;
                stackLayout.Margin = margin;
                stackLayout.Padding = new Thickness(0);
                var labelHeader = new Label();
                labelHeader.Text = header;
                labelHeader.Style = (Style)FindResource("GridHeaderLabel");
                stackLayout.Children.Add(labelHeader);
                var labelValue = new Label();
                labelValue.SetBinding(Label.TextProperty, bindingPath);
                labelValue.TextColor = (Color)FindResource("colorLabel");
                labelValue.Padding = new Thickness(3);
                stackLayout.Children.Add(labelValue);
                frame.Content = stackLayout;
                return frame;
            }

            ///<summary>Looks up a static resource in the parents of the template, then in the application resources.</summary>
            private object FindResource(string key)
            {
                // The first source that holds the key wins, so earlier entries in parentValues
                // override later ones and the application resources.
                foreach (object parent in parentValues)
                {
                    // Resources is checked for null before the lookup so that an element without
                    // its own dictionary is skipped and the search moves on.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object elementValue))
                    {
                        return elementValue;
                    }
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out object dictionaryValue))
                    {
                        return dictionaryValue;
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                {
                    return appValue;
                }
                // The exception carries an empty XmlLineInfo because this tree is built in code
                // and has no source position.
                throw new XamlParseException($"StaticResource not found for key {key}", new XmlLineInfo());
            }
        }
    }
}
