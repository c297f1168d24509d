using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>Path: the address or file that the web view shows.</summary>
	public partial class ODWebView {
		public static readonly BindableProperty PathProperty=BindableProperty.Create(nameof(Path),typeof(string),typeof(ODWebView),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODWebView)bindable).Source=(string)newValue);

		public string Path { get => (string)GetValue(PathProperty); set => SetValue(PathProperty,value); }
	}
}
