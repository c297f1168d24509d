/*
 * Shows a toolbar entry as either a 24-by-24 icon or a white text label, with ShowIcon choosing
 * which is visible. The text and icon bind to this view's own properties, so they don't depend on
 * the binding context. A tap passes the binding context's item to IMenuItemController.Activate.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>One item of the ODToolBar: its icon (when ShowIcon) or its text; a tap activates the toolbar item that it shows (its binding context's
	///item) as a toolbar item's tap does: its command (TapCommand with TapCommandParameter), then its Clicked.</summary>
	public class ODToolBarItem : ContentView {
		public static readonly BindableProperty DisplayTextProperty=BindableProperty.Create(nameof(DisplayText),typeof(string),typeof(ODToolBarItem),null);
		public static readonly BindableProperty IconSourceProperty=BindableProperty.Create(nameof(IconSource),typeof(ImageSource),typeof(ODToolBarItem),null);
		/// <summary>
		/// False by default, so the label shows and the image stays hidden.
		/// </summary>
		public static readonly BindableProperty ShowIconProperty=BindableProperty.Create(nameof(ShowIcon),typeof(bool),typeof(ODToolBarItem),false);
		public static readonly BindableProperty TapCommandProperty=BindableProperty.Create(nameof(TapCommand),typeof(ICommand),typeof(ODToolBarItem),null);
		public static readonly BindableProperty TapCommandParameterProperty=BindableProperty.Create(nameof(TapCommandParameter),typeof(object),typeof(ODToolBarItem),null);

		public string DisplayText { get => (string)GetValue(DisplayTextProperty); set => SetValue(DisplayTextProperty,value); }
		public ImageSource IconSource { get => (ImageSource)GetValue(IconSourceProperty); set => SetValue(IconSourceProperty,value); }
		public bool ShowIcon { get => (bool)GetValue(ShowIconProperty); set => SetValue(ShowIconProperty,value); }
		public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty,value); }
		public object TapCommandParameter { get => GetValue(TapCommandParameterProperty); set => SetValue(TapCommandParameterProperty,value); }

		public ODToolBarItem() {
			Label label=new Label { TextColor=Color.White,VerticalOptions=LayoutOptions.Center };
			// source:this makes the binding read this view's property rather than the binding
			// context, which holds the toolbar item.
			label.SetBinding(Label.TextProperty,new Binding(nameof(DisplayText),source:this));
			label.SetBinding(IsVisibleProperty,new Binding(nameof(ShowIcon),source:this,converter:new InverseBoolConverter()));
			Image image=new Image { HeightRequest=24,WidthRequest=24,VerticalOptions=LayoutOptions.Center };
			image.SetBinding(Image.SourceProperty,new Binding(nameof(IconSource),source:this));
			// The image shows when ShowIcon is true. The label above binds to the same flag
			// through InverseBoolConverter.
			image.SetBinding(IsVisibleProperty,new Binding(nameof(ShowIcon),source:this));
			TapGestureRecognizer tap=new TapGestureRecognizer();
			// The binding context must be an ODToolbarItem when tapped; any other type makes the
			// cast throw.
			tap.Tapped+=(sender,e) => ((IMenuItemController)((ODToolbarItem)BindingContext).item).Activate();
			GestureRecognizers.Add(tap);
			// Adds 8 units on the left and right and none on the top and bottom.
			Padding=new Thickness(8,0);
			Content=new StackLayout { Orientation=StackOrientation.Horizontal,Children={ image,label } };
		}
	}
}
