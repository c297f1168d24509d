/*
 * Builds the layout for one pay-split row entirely in code: a padded grid of five equal-width
 * columns holding a bold fixed caption, an italic name bound to PatSplitDisplayName, and an
 * end-aligned italic amount bound to SplitAmt and shown as currency. LoadDataTemplate creates new
 * controls on every call, so no row shares views with another. The bindings resolve against
 * whatever BindingContext the returned grid receives. All text colours follow the "colorLabelDark"
 * resource.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PritaVia.Shared.Pages.Common
{
	public partial class PatientPaymentPage : PageBase
    {
        private sealed partial class PaySplitsTemplate
        {
            internal sealed partial class PaySplitItemTemplate
            {
                /// <summary>
                /// Each call builds and returns a brand-new grid; nothing is cached between calls.
                /// </summary>
                internal object LoadDataTemplate()
                {
                    var grid = new Grid();
                    // Gives the row its own name scope, so any name lookups inside one row stay
                    // local and cannot clash with other rows or with the page.
                    NameScope.SetNameScope(grid, new NameScope());
                    grid.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(15.0));
                    // The five "*" columns split the width evenly. For example, on a 360-wide row,
                    // the 15 padding on each side leaves 330, so each column gets 66. The labels
                    // use columns 0, 2 and 4, which leaves columns 1 and 3 empty as spacers.
                    grid.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width =
                                ((Xamarin.Forms.GridLength)new Xamarin. Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"))
                        });
                    grid.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width =
                                ((Xamarin.Forms.GridLength)new Xamarin. Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"))
                        });
                    grid.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width =
                                ((Xamarin.Forms.GridLength)new Xamarin. Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"))
                        });
                    grid.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width =
                                ((Xamarin.Forms.GridLength)new Xamarin. Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"))
                        });
                    grid.ColumnDefinitions.Add(new ColumnDefinition
                        {
                            Width =
                                ((Xamarin.Forms.GridLength)new Xamarin. Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"))
                        });

                    var paidForLabel = new Label
                    {
                        Text = "Paid For:",
                        LineBreakMode = LineBreakMode.TailTruncation,
                        FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                        FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Medium,
                            typeof(Label)),
                        VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                        HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                        HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand
                    };
                    Grid.SetColumn(paidForLabel, 0);
                    // A dynamic resource is used instead of a fixed colour, so changing
                    // "colorLabelDark" at runtime recolours the text. If the key is absent, the
                    // label keeps its default colour.
                    paidForLabel.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
                    grid.Children.Add(paidForLabel);

                    var displayNameLabel = new Label
                    {
                        FontAttributes = Xamarin.Forms.FontAttributes.Italic,
                        FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Medium,
                            typeof(Label)),
                        VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                        HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                        HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand
                    };
                    // The path is looked up on the row's binding context. If the property is
                    // missing there, the label stays blank.
                    displayNameLabel.SetBinding(Label.TextProperty, new Binding("PatSplitDisplayName"));
                    Grid.SetColumn(displayNameLabel, 2);
                    displayNameLabel.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
                    grid.Children.Add(displayNameLabel);

                    var amountLabel = new Label
                    {
                        Padding = new Xamarin.Forms.Thickness(0, 0, 15, 0),
                        FontAttributes = Xamarin.Forms.FontAttributes.Italic,
                        FontSize = Xamarin.Forms.Device.GetNamedSize(NamedSize.Medium,
                            typeof(Label)),
                        HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
                        VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                        HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand
                    };
                    // "{0:C}" uses the current culture's currency format, so 12.5 shows as
                    // "$12.50" under en-US. The label's own right padding of 15 adds to the grid's
                    // 15, keeping the end-aligned amount 30 from the row's edge.
                    amountLabel.SetBinding(Label.TextProperty, new Binding("SplitAmt", stringFormat: "{0:C}"));
                    Grid.SetColumn(amountLabel, 4);
                    amountLabel.SetDynamicResource(Label.TextColorProperty, "colorLabelDark");
                    grid.Children.Add(amountLabel);
                    // The grid is returned unparented, and the caller decides where it is
                    // attached.
                    return grid;
                }
            }
        }
    }
}
