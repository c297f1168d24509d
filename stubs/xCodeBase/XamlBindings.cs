// Stands in for the maker's xCodeBase library (not available): the XAML helpers that the older check-in menu names, {xcb:Bind},
// xcb:View.BindableName and xcb:Event. Its XAML names the namespace with no assembly (clr-namespace:xCodeBase); the build maps
// that name to the Stubs assembly, as it maps the stubbed packages.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace xCodeBase {
	///<summary>{xcb:Bind Path}: a binding on Path from the element's binding context ({xcb:Bind}: the context itself). A path that begins
	///with BindingContext. binds from the page that holds the element, as a list row's own context is its item. A path that is a markup
	///extension in quotes ('{x:Static prefix:Type.Member}') binds to that static member's value.</summary>
	[ContentProperty(nameof(Path))]
	public class Bind : IMarkupExtension<BindingBase> {
		public string Path { get; set; }="."; 

		public BindingBase ProvideValue(IServiceProvider serviceProvider) {
			if(Path.StartsWith("{x:Static ") && Path.EndsWith("}")) {
				string name=Path.Substring(10,Path.Length-11).Trim();
				int indexDot=name.LastIndexOf('.');
				Type type=((IXamlTypeResolver)serviceProvider.GetService(typeof(IXamlTypeResolver))).Resolve(name.Substring(0,indexDot),serviceProvider);
				string member=name.Substring(indexDot+1);
				object value=type.GetRuntimeProperty(member)?.GetValue(null)??type.GetRuntimeField(member)?.GetValue(null);
				return new Binding(".",source:value);
			}
			if(Path.StartsWith("BindingContext.")) {
				return new Binding(Path,source:new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor,typeof(Page)));
			}
			return new Binding(Path);
		}

		object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) {
			return ProvideValue(serviceProvider);
		}
	}

	///<summary>xcb:View.BindableName: the name under which a view is known to its view model.</summary>
	public static class View {
		public static readonly BindableProperty BindableNameProperty=BindableProperty.CreateAttached("BindableName",typeof(string),typeof(View),null);

		public static string GetBindableName(BindableObject view) => (string)view.GetValue(BindableNameProperty);
		public static void SetBindableName(BindableObject view,string value) => view.SetValue(BindableNameProperty,value);
	}

	///<summary>xcb:Event: runs BindableCommand, with BindableCommandParameter, each time the element raises the event named BindableName.</summary>
	public static class Event {
		public static readonly BindableProperty BindableNameProperty=BindableProperty.CreateAttached("BindableName",typeof(string),typeof(Event),null,
			propertyChanged:OnBindableNameChanged);
		public static readonly BindableProperty BindableCommandProperty=BindableProperty.CreateAttached("BindableCommand",typeof(ICommand),typeof(Event),null);
		public static readonly BindableProperty BindableCommandParameterProperty=BindableProperty.CreateAttached("BindableCommandParameter",typeof(object),typeof(Event),null);

		public static string GetBindableName(BindableObject element) => (string)element.GetValue(BindableNameProperty);
		public static void SetBindableName(BindableObject element,string value) => element.SetValue(BindableNameProperty,value);
		public static ICommand GetBindableCommand(BindableObject element) => (ICommand)element.GetValue(BindableCommandProperty);
		public static void SetBindableCommand(BindableObject element,ICommand value) => element.SetValue(BindableCommandProperty,value);
		public static object GetBindableCommandParameter(BindableObject element) => element.GetValue(BindableCommandParameterProperty);
		public static void SetBindableCommandParameter(BindableObject element,object value) => element.SetValue(BindableCommandParameterProperty,value);

		private static void OnBindableNameChanged(BindableObject element,object oldValue,object newValue) {
			EventInfo eventInfo=element.GetType().GetRuntimeEvent((string)newValue)
				??throw new ArgumentException($"xcb:Event: {element.GetType().Name} has no event named {newValue}.");
			MethodInfo methodInfo=typeof(Event).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
			eventInfo.AddEventHandler(element,methodInfo.CreateDelegate(eventInfo.EventHandlerType,element));
		}

		private static void OnEvent(BindableObject element,object sender,object eventArgs) {
			ICommand command=GetBindableCommand(element);
			object parameter=GetBindableCommandParameter(element);
			if(command!=null && command.CanExecute(parameter)) {
				command.Execute(parameter);
			}
		}
	}
}
