/*
 * Builds in code the view tree for one row card. The card is a rounded frame holding a header band
 * with the bound description, then a three-column, two-row grid of five labelled value cells bound
 * to display strings. LoadDataTemplate creates every element and gets each color, style and the
 * corner radius through GetStaticResource. GetStaticResource searches parentValues first, then the
 * current Application's resources, and throws if the key is found nowhere. Bindings give only
 * property paths, so every value comes from whatever BindingContext the returned frame inherits.
 */
namespace PritaVia.Shared.Pages.Staff {
    using System.Collections.Generic;
    using Xamarin.Forms;

    public partial class TpRowGroupTemplate : global::PritaVia.Base.ContentViewBase {
        private sealed partial class TpRowTemplateLoader {
            /// <summary>
            /// Each call builds a brand-new element tree. A missing resource key throws partway
            /// through, so nothing is returned in that case.
            /// </summary>
            internal object LoadDataTemplate() {
                Frame tpRowTemplate = new Frame();
                tpRowTemplate.Margin = new Thickness(5);
                tpRowTemplate.Padding = new Thickness(0);
                // This is an unboxing cast, so the "cornerRadius" resource must be stored as a
                // float; a double or int there throws InvalidCastException.
                tpRowTemplate.CornerRadius = (float)GetStaticResource("cornerRadius");
                // Clipping keeps children, such as the square-cornered header band, from drawing
                // past the card's rounded corners.
                tpRowTemplate.IsClippedToBounds = true;
                StackLayout tpRowStackLayout = new StackLayout();
                // The header band has zero corner radius and no shadow, so it sits flush against
                // the top of the clipped outer frame.
                Frame _1Row_Frame = new Frame();
                _1Row_Frame.BackgroundColor = (Color)GetStaticResource("colorSecondary");
                _1Row_Frame.Padding = new Thickness(3);
                _1Row_Frame.Margin = new Thickness(0);
                _1Row_Frame.CornerRadius = 0f;
                _1Row_Frame.HasShadow = false;
                // With no row or column definitions, this grid is a single cell, and the
                // description fills it.
                Grid _1Row_Content = new Grid();
                Label description = new Label();
                description.SetValue(Grid.ColumnProperty, 0);
                // The path is resolved against the inherited BindingContext; if that object has no
                // Description property, the label stays empty instead of throwing.
                description.SetBinding(Label.TextProperty, "Description");
                // Tail truncation keeps a long description on one line, cut at the end with an
                // ellipsis.
                description.LineBreakMode = LineBreakMode.TailTruncation;
                description.FontAttributes = FontAttributes.Bold;
                description.VerticalTextAlignment = TextAlignment.Center;
                description.HorizontalTextAlignment = TextAlignment.Start;
                description.TextColor = (Color)GetStaticResource("colorLight");
                _1Row_Content.Children.Add(description);
                _1Row_Frame.Content = _1Row_Content;
                tpRowStackLayout.Children.Add(_1Row_Frame);
                // The padding of 10 and spacing of 10 are subtracted before the columns are sized.
                // For example, a width of 340 minus 20 of padding minus two 10-unit gaps leaves
                // 300, or 100 per column.
                Grid _2Row_Content = new Grid();
                _2Row_Content.Margin = new Thickness(0);
                _2Row_Content.Padding = new Thickness(10);
                _2Row_Content.RowSpacing = 10;
                _2Row_Content.ColumnSpacing = 10;
                _2Row_Content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                _2Row_Content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Star weights are relative. Three weights of 4 give equal thirds, while changing
                // one to 8 would give that column 8/16, half the width.
                _2Row_Content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                _2Row_Content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                _2Row_Content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                //Fee
                Frame priInsHeaderFrame = new Frame();
                // Row 0, column 0. Each value cell is a styled frame wrapping a white stack of a
                // fixed header label over a bound value label.
                priInsHeaderFrame.SetValue(Grid.RowProperty, 0);
                priInsHeaderFrame.SetValue(Grid.ColumnProperty, 0);
                priInsHeaderFrame.Style = (Style)GetStaticResource("GridFrame");
                StackLayout priInsStackLayout = new StackLayout();
                priInsStackLayout.BackgroundColor = Color.White;
                // Unlike the other four cells, whose margin is 1 on every side, this stack has no
                // left margin.
                priInsStackLayout.Margin = new Thickness(0, 1, 1, 1);
                priInsStackLayout.Padding = new Thickness(0);
                Label priInsHeaderLabel = new Label();
                // The header text is a literal; only its look comes from the "GridHeaderLabel"
                // style.
                priInsHeaderLabel.Text = "Fee";
                priInsHeaderLabel.Style = (Style)GetStaticResource("GridHeaderLabel");
                priInsStackLayout.Children.Add(priInsHeaderLabel);
                Label priInsFee = new Label();
                // The bound string is shown as given, with no converter or format string, so any
                // formatting must already be in FeeDisplayStr.
                priInsFee.SetBinding(Label.TextProperty, "FeeDisplayStr");
                priInsFee.TextColor = (Color)GetStaticResource("colorLabel");
                priInsFee.Padding = new Thickness(3);
                priInsStackLayout.Children.Add(priInsFee);
                priInsHeaderFrame.Content = priInsStackLayout;
                _2Row_Content.Children.Add(priInsHeaderFrame);
                //Primary insurance
                Frame priInsPatPortionFrame = new Frame();
                // Row 0, column 1.
                priInsPatPortionFrame.SetValue(Grid.RowProperty, 0);
                priInsPatPortionFrame.SetValue(Grid.ColumnProperty, 1);
                priInsPatPortionFrame.Style = (Style)GetStaticResource("GridFrame");
                StackLayout priInsPatPortionStackLayout = new StackLayout();
                priInsPatPortionStackLayout.BackgroundColor = Color.White;
                priInsPatPortionStackLayout.Margin = new Thickness(1);
                priInsPatPortionStackLayout.Padding = new Thickness(0);
                Label priInsPatPortionHeaderLabel = new Label();
                priInsPatPortionHeaderLabel.Text = "PriIns";
                priInsPatPortionHeaderLabel.Style = (Style)GetStaticResource("GridHeaderLabel");
                priInsPatPortionStackLayout.Children.Add(priInsPatPortionHeaderLabel);
                Label priInsPatPortion = new Label();
                // This binds PriInsDisplayStr, under the header "PriIns".
                priInsPatPortion.SetBinding(Label.TextProperty, "PriInsDisplayStr");
                priInsPatPortion.TextColor = (Color)GetStaticResource("colorLabel");
                priInsPatPortion.Padding = new Thickness(3);
                priInsPatPortionStackLayout.Children.Add(priInsPatPortion);
                priInsPatPortionFrame.Content = priInsPatPortionStackLayout;
                _2Row_Content.Children.Add(priInsPatPortionFrame);
                //Secondary insurance
                Frame priInsInsPortionFrame = new Frame();
                priInsInsPortionFrame.SetValue(Grid.RowProperty, 0);
                // Column 2 is the last column, so this cell completes the first row.
                priInsInsPortionFrame.SetValue(Grid.ColumnProperty, 2);
                priInsInsPortionFrame.Style = (Style)GetStaticResource("GridFrame");
                StackLayout priInsInsPortionStackLayout = new StackLayout();
                priInsInsPortionStackLayout.BackgroundColor = Color.White;
                priInsInsPortionStackLayout.Margin = new Thickness(1);
                priInsInsPortionStackLayout.Padding = new Thickness(0);
                Label priInsInsPortionHeaderLabel = new Label();
                priInsInsPortionHeaderLabel.Text = "SecIns";
                priInsInsPortionHeaderLabel.Style = (Style)GetStaticResource("GridHeaderLabel");
                priInsInsPortionStackLayout.Children.Add(priInsInsPortionHeaderLabel);
                Label priInsInsPortion = new Label();
                // The value is bound to SecInsDisplayStr and sits under the "SecIns" header.
                priInsInsPortion.SetBinding(Label.TextProperty, "SecInsDisplayStr");
                priInsInsPortion.TextColor = (Color)GetStaticResource("colorLabel");
                priInsInsPortion.Padding = new Thickness(3);
                priInsInsPortionStackLayout.Children.Add(priInsInsPortion);
                priInsInsPortionFrame.Content = priInsInsPortionStackLayout;
                _2Row_Content.Children.Add(priInsInsPortionFrame);
                //Discount
                Frame priInsDiscountFrame = new Frame();
                // Row 1, column 0 starts the second row.
                priInsDiscountFrame.SetValue(Grid.RowProperty, 1);
                priInsDiscountFrame.SetValue(Grid.ColumnProperty, 0);
                priInsDiscountFrame.Style = (Style)GetStaticResource("GridFrame");
                StackLayout priInsDiscountStackLayout = new StackLayout();
                priInsDiscountStackLayout.BackgroundColor = Color.White;
                priInsDiscountStackLayout.Margin = new Thickness(1);
                priInsDiscountStackLayout.Padding = new Thickness(0);
                Label priInsDiscountHeaderLabel = new Label();
                priInsDiscountHeaderLabel.Text = "Discount";
                priInsDiscountHeaderLabel.Style = (Style)GetStaticResource("GridHeaderLabel");
                priInsDiscountStackLayout.Children.Add(priInsDiscountHeaderLabel);
                Label priInsDiscount = new Label();
                // Shows DiscountDisplayStr unformatted, like the other value labels.
                priInsDiscount.SetBinding(Label.TextProperty, "DiscountDisplayStr");
                priInsDiscount.TextColor = (Color)GetStaticResource("colorLabel");
                priInsDiscount.Padding = new Thickness(3);
                priInsDiscountStackLayout.Children.Add(priInsDiscount);
                priInsDiscountFrame.Content = priInsDiscountStackLayout;
                _2Row_Content.Children.Add(priInsDiscountFrame);
                //Patient portion
                Frame priInsPatFrame = new Frame();
                // Row 1, column 1. No cell is placed at row 1, column 2, so that third of the
                // second row stays blank while its width is still reserved.
                priInsPatFrame.SetValue(Grid.RowProperty, 1);
                priInsPatFrame.SetValue(Grid.ColumnProperty, 1);
                priInsPatFrame.Style = (Style)GetStaticResource("GridFrame");
                StackLayout priInsPatStackLayout = new StackLayout();
                priInsPatStackLayout.BackgroundColor = Color.White;
                priInsPatStackLayout.Margin = new Thickness(1);
                priInsPatStackLayout.Padding = new Thickness(0);
                Label priInsPatHeaderLabel = new Label();
                priInsPatHeaderLabel.Text = "Pat";
                priInsPatHeaderLabel.Style = (Style)GetStaticResource("GridHeaderLabel");
                priInsPatStackLayout.Children.Add(priInsPatHeaderLabel);
                Label priInsPat = new Label();
                // This binds PatDisplayStr under the "Pat" header.
                priInsPat.SetBinding(Label.TextProperty, "PatDisplayStr");
                priInsPat.TextColor = (Color)GetStaticResource("colorLabel");
                priInsPat.Padding = new Thickness(3);
                priInsPatStackLayout.Children.Add(priInsPat);
                priInsPatFrame.Content = priInsPatStackLayout;
                _2Row_Content.Children.Add(priInsPatFrame);
                // The StackLayout's default vertical orientation stacks this grid below the header
                // band.
                tpRowStackLayout.Children.Add(_2Row_Content);
                tpRowTemplate.Content = tpRowStackLayout;
                // The method returns the outer Frame typed as object.
                return tpRowTemplate;
            }

            ///<summary>Looks up a resource the way a static resource is resolved: first in the elements that host this template, then in the application.</summary>
            private object GetStaticResource(string key) {
                // This variable is shared by all three TryGetValue calls below as their out
                // target.
                object value;
                // When parentValues is null, the search goes straight to the running application.
                if(parentValues != null) {
                    // The order of parentValues sets precedence, and the first element that holds
                    // the key wins. For example, a key defined both on a hosting view and in the
                    // application resolves to the view's value if that view comes earlier.
                    foreach(object parent in parentValues) {
                        // Elements whose Resources is null are skipped rather than dereferenced.
                        if(parent is VisualElement visualElement && visualElement.Resources != null && visualElement.Resources.TryGetValue(key, out value)) {
                            return value;
                        }
                        // An Application found among the parents is searched in place, before the
                        // fallback to Application.Current below.
                        if(parent is Application application && application.Resources != null && application.Resources.TryGetValue(key, out value)) {
                            return value;
                        }
                    }
                }
                // Application.Current is null when no application has been created, so in that
                // case every lookup missed above ends in the exception below.
                if(Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                // The key is put in the message so a missing resource can be identified.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
