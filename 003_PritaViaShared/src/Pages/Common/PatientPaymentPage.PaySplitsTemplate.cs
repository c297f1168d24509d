/*
 * Builds the pay-split list for the patient payment page as a stack layout that shows the
 * templated parent's BindingContext.ListPaySplits, with selection and its arrow turned off. Each
 * item gets a data template whose parent chain is this chain with the data template and the layout
 * put in front. Resource lookups walk that chain from nearest to farthest before falling back to
 * the application. Set parentValues and root before calling LoadDataTemplate.
 */
using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PageBase
    {
        ///<summary>Builds the list of pay splits shown on the page.</summary>
        private sealed partial class PaySplitsTemplate
        {
            internal object[] parentValues;
            internal PatientPaymentPage root;

            internal object LoadDataTemplate()
            {
                ODSelectableStackLayout layoutPaySplits = new ODSelectableStackLayout();
                layoutPaySplits.BackgroundColor = (Color)FindStaticResource(parentValues, "colorLight");
                layoutPaySplits.VerticalOptions = LayoutOptions.FillAndExpand;
                // A TemplateBinding resolves against the templated parent, so the list follows
                // whatever BindingContext that parent has.
                layoutPaySplits.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty, new TemplateBinding("BindingContext.ListPaySplits"));
                layoutPaySplits.SetValue(ODSelectableStackLayout.IsSelectionEnabledProperty, false);
                layoutPaySplits.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty, false);
                layoutPaySplits.HorizontalOptions = LayoutOptions.FillAndExpand;
                PaySplitItemTemplate itemTemplate = new PaySplitItemTemplate();
                DataTemplate dataTemplate = new DataTemplate(itemTemplate.LoadDataTemplate);
                // The nearest parents go first. For three incoming parents the array holds five:
                // the data template at 0, the layout at 1, and the old parents at 2 to 4.
                object[] itemParents = new object[parentValues.Length + 2];
                Array.Copy(parentValues, 0, itemParents, 2, parentValues.Length);
                itemParents[0] = dataTemplate;
                itemParents[1] = layoutPaySplits;
                itemTemplate.parentValues = itemParents;
                itemTemplate.root = root;
                layoutPaySplits.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty, dataTemplate);
                return layoutPaySplits;
            }

            ///<summary>Looks the key up in the resources of the parents, then in the application's resources.</summary>
            private static object FindStaticResource(object[] parents, string key)
            {
                // The first element holding the key wins, so a nearer parent's resource overrides
                // a farther one's.
                foreach (object parent in parents)
                {
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out object value))
                    {
                        return value;
                    }
                }
                // Reached only when no VisualElement in the chain defines the key.
                return Application.Current.Resources[key];
            }

            ///<summary>Builds the row of a single pay split.</summary>
            internal sealed partial class PaySplitItemTemplate
            {
                /// <summary>
                /// Filled in by the outer LoadDataTemplate with the extended chain.
                /// </summary>
                internal object[] parentValues;
                internal PatientPaymentPage root;
            }
        }
    }
}
