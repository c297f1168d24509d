using System;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>A behavior whose bindings resolve against the binding context of the element that it is attached to, as the element's own
	///bindings do.</summary>
	public class BindableBehavior<T> : Behavior<T> where T : BindableObject {
		public T AssociatedObject { get; private set; }

		protected override void OnAttachedTo(T bindable) {
			base.OnAttachedTo(bindable);
			AssociatedObject=bindable;
			if(bindable.BindingContext!=null) {
				BindingContext=bindable.BindingContext;
			}
			bindable.BindingContextChanged+=OnBindingContextChanged;
		}

		protected override void OnDetachingFrom(T bindable) {
			bindable.BindingContextChanged-=OnBindingContextChanged;
			base.OnDetachingFrom(bindable);
			AssociatedObject=null;
		}

		private void OnBindingContextChanged(object sender,EventArgs e) {
			BindingContext=AssociatedObject?.BindingContext;
		}
	}
}
