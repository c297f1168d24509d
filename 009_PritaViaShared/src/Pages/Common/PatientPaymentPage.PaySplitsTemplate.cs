/*
 * Builds the pay-split list view for the patient payment page: a stack layout bound to the
 * templated parent's ListPaySplits, with selection and its arrow turned off, whose rows come from
 * a nested item template. Both parentValues and root must be set before LoadDataTemplate runs,
 * since it reads parentValues.Length. They are handed down to the item loader so resource lookups
 * can climb from the row outward.
 */
namespace PritaVia.Shared.Pages.Common
{
    using System.Collections.Generic;
    using PritaVia.Base;
    using Xamarin.Forms;

    public partial class PatientPaymentPage : PageBase
    {
		private sealed partial class PaySplitsTemplate
		{
			internal object[] parentValues;

			internal PatientPaymentPage root;

			public PaySplitsTemplate()
			{
			}

			internal object LoadDataTemplate()
			{
				ODSelectableStackLayout buyersListStackLayout = new ODSelectableStackLayout();
				// Throws KeyNotFoundException if no element, ancestor or application resource
				// holds this key.
				buyersListStackLayout.BackgroundColor = (Color)FindStaticResource(buyersListStackLayout, "colorLight2");
				buyersListStackLayout.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
#pragma warning disable CS0618
				buyersListStackLayout.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty, new TemplateBinding("BindingContext.ListPaySplits"));
#pragma warning restore CS0618
				buyersListStackLayout.SetValue(ODSelectableStackLayout.IsSelectionEnabledProperty, false);
				buyersListStackLayout.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty, false);
				buyersListStackLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
				PatientPaymentPage.PaySplitsTemplate.PaySplitItemTemplate paySplitTemplateLoader = new PatientPaymentPage.PaySplitsTemplate.PaySplitItemTemplate();
				DataTemplate paySplitTemplate = new DataTemplate(paySplitTemplateLoader.LoadDataTemplate);
				// The item loader's ancestors are the DataTemplate and this layout, then this
				// loader's own ancestors. With two ancestors here, the new array has four entries,
				// nearest first.
				object[] parentValuesForItem = new object[this.parentValues.Length + 2];
				global::System.Array.Copy(this.parentValues, 0, parentValuesForItem, 2, this.parentValues.Length);
				parentValuesForItem[0] = paySplitTemplate;
				parentValuesForItem[1] = buyersListStackLayout;
				paySplitTemplateLoader.parentValues = parentValuesForItem;
				paySplitTemplateLoader.root = this.root;
				buyersListStackLayout.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty, paySplitTemplate);
				return buyersListStackLayout;
			}

			/// <summary>
			/// Checks the element, then each parentValues entry in order, then application
			/// resources, and returns the first match. Entries that aren't VisualElements, such as
			/// a DataTemplate, are skipped.
			/// </summary>
			private object FindStaticResource(VisualElement element, string key)
			{
				object value;
				if(element.Resources.TryGetValue(key, out value))
				{
					return value;
				}
				foreach(object parent in this.parentValues)
				{
					VisualElement parentElement = parent as VisualElement;
					if(parentElement != null && parentElement.Resources.TryGetValue(key, out value))
					{
						return value;
					}
				}
				if(Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				{
					return value;
				}
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}

			internal sealed partial class PaySplitItemTemplate
			{
				internal object[] parentValues;
				internal PatientPaymentPage root;
				public PaySplitItemTemplate()
				{
				}
			}
		}
	}
}
