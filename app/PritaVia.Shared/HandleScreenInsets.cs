using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace PritaVia.Shared {
	///<summary>A page that handles the top inset keeps its content out of the screen's top area that the device's status bar and notch take.</summary>
	public static class HandleScreenInsets {
		public static readonly BindableProperty HandleTopInsetProperty=BindableProperty.CreateAttached("HandleTopInset",typeof(bool),typeof(HandleScreenInsets),false,
			propertyChanged:OnHandleTopInsetChanged);

		public static bool GetHandleTopInset(BindableObject view) {
			return (bool)view.GetValue(HandleTopInsetProperty);
		}

		public static void SetHandleTopInset(BindableObject view,bool value) {
			view.SetValue(HandleTopInsetProperty,value);
		}

		private static void OnHandleTopInsetChanged(BindableObject bindable,object oldValue,object newValue) {
			if(bindable is Xamarin.Forms.Page page) {
				page.On<iOS>().SetUseSafeArea((bool)newValue);
			}
		}
	}
}
