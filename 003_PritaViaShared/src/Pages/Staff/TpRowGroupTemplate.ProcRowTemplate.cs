/*
 * Builds the Xamarin.Forms item template that draws one Grid row per bound item. Description and
 * Code are editable; the fee, Ins, discount and Pat display strings are shown read-only, each
 * bound by property name to the item's binding context.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
    public partial class TpRowGroupTemplate : ContentViewBase {

        #region UiTemplates

        /// <summary>
        /// The factory lambda runs once for each realized item, so every row gets its own controls.
        /// The bindings resolve against whatever BindingContext the list assigns, and nameof keeps
        /// each path tied to a TpRowX property.
        /// </summary>
        private DataTemplate CreateRowTemplate() => new DataTemplate(() => {
            var descriptionEntry = new Entry();
            // TwoWay, so typing in the Entry writes back to the item's property.
            descriptionEntry.SetBinding(Entry.TextProperty, new Binding(nameof(TpRowX.Description), BindingMode.TwoWay));

            var codeEntry = new Entry();
            codeEntry.SetBinding(Entry.TextProperty, new Binding(nameof(TpRowX.Code), BindingMode.TwoWay));

            var feeLabel = new Label();
            // OneWay, because the labels only display these strings and never write them.
            feeLabel.SetBinding(Label.TextProperty, new Binding(nameof(TpRowX.FeeDisplayStr), BindingMode.OneWay));

            var primaryInsLabel = new Label();
            primaryInsLabel.SetBinding(Label.TextProperty, new Binding(nameof(TpRowX.PriInsDisplayStr), BindingMode.OneWay));

            var secondaryInsLabel = new Label();
            secondaryInsLabel.SetBinding(Label.TextProperty, new Binding(nameof(TpRowX.SecInsDisplayStr), BindingMode.OneWay));

            var discountLabel = new Label();
            discountLabel.SetBinding(Label.TextProperty, new Binding(nameof(TpRowX.DiscountDisplayStr), BindingMode.OneWay));

            var patLabel = new Label();
            patLabel.SetBinding(Label.TextProperty, new Binding(nameof(TpRowX.PatDisplayStr), BindingMode.OneWay));

            // Column 0 is Star and takes the leftover width. The six Auto columns size to their
            // own content, and since each row has its own Grid, those widths can differ from row
            // to row.
            var row = new Grid {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            // Children.Add takes (view, column, row): column indexes follow the ColumnDefinitions
            // order, all in grid row 0.
            row.Children.Add(descriptionEntry, 0, 0);
            row.Children.Add(codeEntry, 1, 0);
            row.Children.Add(feeLabel, 2, 0);
            row.Children.Add(primaryInsLabel, 3, 0);
            row.Children.Add(secondaryInsLabel, 4, 0);
            row.Children.Add(discountLabel, 5, 0);
            row.Children.Add(patLabel, 6, 0);
            return row;
        });

        #endregion

    }
}
