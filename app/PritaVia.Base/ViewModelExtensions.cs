using Xamarin.Forms;

namespace PritaVia.Base {
	public static class ViewModelExtensions {
		///<summary>The view model of the page or view: its binding context as a T.</summary>
		public static T GetViewModel<T>(this BindableObject bindableObject) where T : class {
			return bindableObject.BindingContext as T;
		}
	}
}
