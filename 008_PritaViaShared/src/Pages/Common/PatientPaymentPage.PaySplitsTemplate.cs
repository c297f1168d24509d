/*
 * Builds a stack layout that lists the pay splits bound through the template, and gives each item
 * a nested template that knows the chain of enclosing objects. The parentValues array holds that
 * chain, nearest first. LoadDataTemplate puts the new item template and layout in front of it
 * before handing it down, so resource lookups search the closest elements first.
 */
using System;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using PritaVia.Base;


namespace PritaVia.Shared.Pages.Common{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase{

		///<summary>Builds the list of pay splits shown inside the page's template.</summary>
		private sealed partial class PaySplitsTemplate{
			/// <summary>
			/// Must be set before LoadDataTemplate runs, because its length sizes the child chain.
			/// </summary>
			internal object[] parentValues;
			internal PatientPaymentPage root;

			internal object LoadDataTemplate(){
				DataTemplate itemTemplate=new DataTemplate();
				ODSelectableStackLayout layout=new ODSelectableStackLayout();
				layout.BackgroundColor=(Color)FindResource("colorLight2");
				layout.VerticalOptions=LayoutOptions.FillAndExpand;
				layout.SetBinding(ODSelectableStackLayout.SelectableItemsSourceProperty,new TemplateBinding("BindingContext.ListPaySplits"));
				layout.SetValue(ODSelectableStackLayout.IsSelectionEnabledProperty,false);
				layout.SetValue(ODSelectableStackLayout.ShowSelectionArrowProperty,false);
				layout.HorizontalOptions=LayoutOptions.FillAndExpand;
				PaySplitTemplate paySplitTemplate=new PaySplitTemplate();
				// With three parent values, this array has five slots: the template and layout go
				// in slots 0 and 1, and the copies go in slots 2 to 4.
				object[] itemParentValues=new object[parentValues.Length+2];
				Array.Copy(parentValues,0,itemParentValues,2,parentValues.Length);
				itemParentValues[0]=itemTemplate;
				itemParentValues[1]=layout;
				paySplitTemplate.parentValues=itemParentValues;
				paySplitTemplate.root=root;
				((IDataTemplate)itemTemplate).LoadTemplate=new Func<object>(paySplitTemplate.LoadDataTemplate);
				layout.SetValue(ODSelectableStackLayout.SelectableItemDataTemplateProperty,itemTemplate);
				return layout;
			}

			///<summary>Looks the key up in the resources of the enclosing elements, then in the application's resources.</summary>
			private object FindResource(string key){
				object value;
				// The first element in the chain that holds the key wins.
				foreach(object parentValue in parentValues){
					VisualElement element=parentValue as VisualElement;
					if(element!=null && element.Resources.TryGetValue(key,out value)){
						return value;
					}
				}
				if(Application.Current!=null && Application.Current.Resources.TryGetValue(key,out value)){
					return value;
				}
				// Reached when neither an enclosing element nor the application defines the key.
				return null;
			}

			internal sealed partial class PaySplitTemplate{
				internal object[] parentValues;
				internal PatientPaymentPage root;
			}
		}
	}
}
