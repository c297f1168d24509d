/*
 * Builds in code the card shown for each row group. The card is a rounded outer frame holding a
 * 2-row, 7-column grid, with a header band across the top row and three labelled amount boxes in
 * the bottom row. LoadDataTemplate assembles the tree and calls CreateAmountFrame once per amount.
 * Colors and the corner radius come from GetStaticResource, which checks this view's resources
 * before the application's. Text bindings use plain paths, so they resolve against the binding
 * context each card inherits; only the color marker binds to a named element instead.
 */
using System.Collections.Generic;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PritaVia.Shared.Pages.Staff {
    [Xamarin.Forms.Xaml.XamlFilePath("Pages\\Staff\\TxPlanModule\\TpRowGroupTemplate.xaml")]
    public partial class TpRowGroupTemplate : ContentViewBase {
        /// <summary>
        /// Each call creates a new element tree and returns its outer frame typed as object.
        /// </summary>
        object LoadDataTemplate() {
            Frame root = new Frame {
                Padding = 0,
                CornerRadius = GetStaticResource<float>("cornerRadius"),
                BackgroundColor = GetStaticResource<Color>("colorLight"),
                IsClippedToBounds = true,
                HasShadow = true,
            };
            // Six columns are 2* and the last is 1*, so the width splits into 13 parts: columns
            // 0–5 get 2/13 each and column 6 gets 1/13. The two rows split the height equally.
            Grid grid = new Grid {
                RowSpacing = 0,
                ColumnSpacing = 0,
                BackgroundColor = Color.White,
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(2, GridUnitType.Star) },
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
            };
            //Header: description on the left, color marker and code on the right.
            Label labelDescription = new Label {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = GetStaticResource<Color>("colorLight"),
                FontAttributes = FontAttributes.Bold,
            };
            labelDescription.SetBinding(Label.TextProperty, "Description");
            Frame frameDescription = new Frame {
                BackgroundColor = GetStaticResource<Color>("colorSecondary"),
                CornerRadius = 0,
                Padding = 3,
                VerticalOptions = LayoutOptions.Center,
                HasShadow = false,
                Content = labelDescription,
            };
            // These positions apply inside gridHeader, not the outer grid, because
            // frameDescription is added to gridHeader below.
            Grid.SetRow(frameDescription, 0);
            Grid.SetColumn(frameDescription, 0);
            Grid.SetColumnSpan(frameDescription, 3);
            Frame frameColor = new Frame {
                Margin = 0,
                Padding = 0,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 15,
                HeightRequest = 15,
                CornerRadius = 20,
                HasShadow = false,
            };
            // The marker takes its color from the TpRowsColor property of the element found by the
            // name "_tpRows", not from the card's binding context. Every card built here therefore
            // shares that one color source.
            frameColor.SetBinding(VisualElement.BackgroundColorProperty, new Binding("TpRowsColor", source: FindByName("_tpRows")));
            Label labelCode = new Label {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = GetStaticResource<Color>("colorLight"),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.EndAndExpand,
            };
            labelCode.SetBinding(Label.TextProperty, "Code");
            Frame frameCode = new Frame {
                BackgroundColor = GetStaticResource<Color>("colorSecondary"),
                CornerRadius = 0,
                Padding = 0,
                Margin = 0,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                HasShadow = false,
                Content = labelCode,
            };
            // The default vertical orientation puts the color marker above the code label, 7 units
            // apart.
            StackLayout stackCode = new StackLayout {
                Margin = 0,
                Padding = 0,
                Spacing = 7,
                HorizontalOptions = LayoutOptions.End,
                Children = {
                    frameColor,
                    frameCode,
                },
            };
            Grid.SetRow(stackCode, 0);
            Grid.SetColumn(stackCode, 4);
            Grid gridHeader = new Grid {
                Children = {
                    frameDescription,
                    stackCode,
                },
            };
            Frame frameHeader = new Frame {
                BackgroundColor = GetStaticResource<Color>("colorSecondary"),
                Padding = 3,
                Margin = 0,
                CornerRadius = 0,
                HasShadow = false,
                Content = gridHeader,
            };
            // Row 0 with a span of 7 makes the header cover the full width of the outer grid.
            Grid.SetRow(frameHeader, 0);
            Grid.SetColumn(frameHeader, 0);
            Grid.SetColumnSpan(frameHeader, 7);
            grid.Children.Add(frameHeader);
            //Amounts row.
            grid.Children.Add(CreateAmountFrame("Fee", "FeeDisplayStr", 0));
            // The amount boxes start at columns 0, 2 and 4 and each spans two columns, so they
            // cover columns 0–5. Column 6 stays empty in the bottom row.
            grid.Children.Add(CreateAmountFrame("Ins", "PatReductionsDisplayStr", 2));
            grid.Children.Add(CreateAmountFrame("Pat", "PatDisplayStr", 4));
            root.Content = grid;
            return root;
        }

        /// <summary>
        /// Creates one amount box: a fixed underlined title over a value label bound to bindingPath
        /// in the inherited context. The box sits in row 1 at column and column+1, so the column
        /// must be 5 or less to fit the seven-column grid.
        /// </summary>
        Frame CreateAmountFrame(string title, string bindingPath, int column) {
            Label labelTitle = new Label {
                Text = title,
                TextColor = GetStaticResource<Color>("colorLabel"),
                TextDecorations = TextDecorations.Underline,
                FontAttributes = FontAttributes.Bold,
                Padding = 3,
            };
            Label labelValue = new Label {
                TextColor = GetStaticResource<Color>("colorLabel"),
                Padding = 0,
            };
            labelValue.SetBinding(Label.TextProperty, bindingPath);
            Frame frame = new Frame {
                CornerRadius = 0,
                Padding = 0,
                HasShadow = false,
                Content = new StackLayout {
                    Margin = 0,
                    Padding = 0,
                    Children = {
                        labelTitle,
                        labelValue,
                    },
                },
            };
            Grid.SetRow(frame, 1);
            Grid.SetColumn(frame, column);
            Grid.SetColumnSpan(frame, 2);
            return frame;
        }

        /// <summary>
        /// Looks up a key first in this view's resources, then in the application's. The first
        /// match wins, so a local entry hides an application entry with the same key.
        /// </summary>
        T GetStaticResource<T>(string key) {
            object value;
            if(Resources!=null && Resources.TryGetValue(key, out value)) {
                // The cast unboxes value types, so the stored value must be exactly T. For
                // example, a "cornerRadius" stored as a double and requested as float throws
                // InvalidCastException.
                return (T)value;
            }
            if(Application.Current!=null && Application.Current.Resources!=null && Application.Current.Resources.TryGetValue(key, out value)) {
                return (T)value;
            }
            // A key found in neither dictionary stops template construction with this exception.
            throw new KeyNotFoundException("StaticResource not found for key "+key);
        }
    }
}
