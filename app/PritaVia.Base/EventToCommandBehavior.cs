/*
 * Hooks a command to an event that is looked up by name through reflection when the behavior is
 * attached, and unhooks it when the behavior is detached. The handler is built from OnEvent's
 * MethodInfo as a delegate of the event's own handler type. Because OnEvent takes two object
 * parameters, delegate variance lets that one method serve events with any reference-type sender
 * and arguments.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>Runs Command when the element raises the event named EventName (Appearing, Toggled, DateSelected ...), with CommandParameter
	///(or else the event's arguments) as the command's parameter.</summary>
	public class EventToCommandBehavior : BindableBehavior<VisualElement> {
		public static readonly BindableProperty EventNameProperty=BindableProperty.Create(nameof(EventName),typeof(string),typeof(EventToCommandBehavior),null);
		public static readonly BindableProperty CommandProperty=BindableProperty.Create(nameof(Command),typeof(ICommand),typeof(EventToCommandBehavior),null);
		public static readonly BindableProperty CommandParameterProperty=BindableProperty.Create(nameof(CommandParameter),typeof(object),typeof(EventToCommandBehavior),null);

		private EventInfo _eventInfo;
		private Delegate _handler;

		public string EventName {
			get { return (string)GetValue(EventNameProperty); }
			set { SetValue(EventNameProperty,value); }
		}

		public ICommand Command {
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty,value); }
		}

		///<summary>The command's parameter; when not set, the event's arguments.</summary>
		public object CommandParameter {
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty,value); }
		}

		protected override void OnAttachedTo(VisualElement bindable) {
			base.OnAttachedTo(bindable);
			// EventName has to be set before the behavior is attached; a name that the element's
			// runtime type lacks makes attaching throw.
			_eventInfo=bindable.GetType().GetRuntimeEvent(EventName);
			if(_eventInfo==null) {
				throw new ArgumentException($"EventToCommandBehavior: {bindable.GetType().Name} has no event named {EventName}.");
			}
			MethodInfo methodInfo=typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
			// Binding the delegate to this instance gives each attached behavior its own handler.
			_handler=methodInfo.CreateDelegate(_eventInfo.EventHandlerType,this);
			_eventInfo.AddEventHandler(bindable,_handler);
		}

		protected override void OnDetachingFrom(VisualElement bindable) {
			// The same delegate instance that was added must be removed; _eventInfo stays null
			// when attaching threw because the event was not found.
			_eventInfo?.RemoveEventHandler(bindable,_handler);
			_handler=null;
			base.OnDetachingFrom(bindable);
		}

		private void OnEvent(object sender,object eventArgs) {
			ICommand command=Command;
			// A set CommandParameter wins; when it is null the event's arguments are passed
			// instead, for example the ToggledEventArgs of a Toggled event.
			object parameter=CommandParameter ?? eventArgs;
			// Checking CanExecute first means an AsyncCommand that is still running silently
			// ignores the event.
			if(command!=null && command.CanExecute(parameter)) {
				command.Execute(parameter);
			}
		}
	}
}
