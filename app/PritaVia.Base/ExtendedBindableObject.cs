using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>Base of the view models: properties kept by name that raise PropertyChanged when they change, and commands made once per
	///property name.</summary>
	public abstract class ExtendedBindableObject : BindableObject {
		private readonly Dictionary<string,object> _dictValues=new Dictionary<string,object>();
		private readonly Dictionary<string,object> _dictCommands=new Dictionary<string,object>();

		///<summary>BindableObject's binding context, kept out of the tables of the models that the device databases store (ConversationItem).</summary>
		[SQLite.Ignore]
		public new object BindingContext { get => base.BindingContext; set => base.BindingContext=value; }

		///<summary>The value of the property; on the first read the default value is kept as its value, so a list default is the same list on every
		///read.</summary>
		public T GetBindableProperty<T>(Expression<Func<T>> property,T defaultValue=default(T)) {
			string name=GetPropertyName(property);
			lock(_dictValues) {
				if(_dictValues.TryGetValue(name,out object value)) {
					return (T)value;
				}
				_dictValues[name]=defaultValue;
				return defaultValue;
			}
		}

		///<summary>Sets the property and raises PropertyChanged, unless it already has that value. Returns whether it changed.</summary>
		public bool SetBindableProperty<T>(Expression<Func<T>> property,T value) {
			string name=GetPropertyName(property);
			lock(_dictValues) {
				if(_dictValues.TryGetValue(name,out object valueOld) && EqualityComparer<T>.Default.Equals((T)valueOld,value)) {
					return false;
				}
				_dictValues[name]=value;
			}
			OnPropertyChanged(name);
			return true;
		}

		public void RaisePropertyChanged<T>(Expression<Func<T>> property) {
			OnPropertyChanged(GetPropertyName(property));
		}

		public void RaisePropertyChanged(string propertyName) {
			OnPropertyChanged(propertyName);
		}

		///<summary>Raises PropertyChanged for the property and for the properties worked out from it (ODBindableProperty).</summary>
		protected override void OnPropertyChanged([CallerMemberName] string propertyName=null) {
			base.OnPropertyChanged(propertyName);
			ODBindablePropertyAttribute.RaiseDependents(this,propertyName,x => base.OnPropertyChanged(x));
		}

		///<summary>Tells the bindings that every property may have changed.</summary>
		public void RaisePropertyChangedAll() {
			OnPropertyChanged(string.Empty);
		}

		///<summary>A command that runs the action.</summary>
		protected IAsyncCommand SetCommand(Expression<Func<object>> command,Action action) {
			return GetCommand(GetPropertyName(command),() => new AsyncCommand(() => { action(); return Task.CompletedTask; },allowReentrance:true));
		}

		protected IAsyncCommand SetCommand(Action action,[CallerMemberName] string commandName="") {
			return GetCommand(commandName,() => new AsyncCommand(() => { action(); return Task.CompletedTask; },allowReentrance:true));
		}

		protected IAsyncCommand<T> SetCommand<T>(Expression<Func<IAsyncCommand<T>>> command,Action<T> action) {
			return GetCommand(GetPropertyName(command),() => new AsyncCommand<T>(x => { action(x); return Task.CompletedTask; },allowReentrance:true));
		}

		protected IAsyncCommand<T> SetCommand<T>(Action<T> action,[CallerMemberName] string commandName="") {
			return GetCommand(commandName,() => new AsyncCommand<T>(x => { action(x); return Task.CompletedTask; },allowReentrance:true));
		}

		///<summary>A command that runs the task; executes while it runs are dropped.</summary>
		protected IAsyncCommand SetCommandReentranceBlockAsync(Expression<Func<object>> command,Func<Task> execute) {
			return GetCommand(GetPropertyName(command),() => new AsyncCommand(execute));
		}

		protected IAsyncCommand SetCommandReentranceBlockAsync(Func<Task> execute,[CallerMemberName] string commandName="") {
			return GetCommand(commandName,() => new AsyncCommand(execute));
		}

		protected IAsyncCommand<T> SetCommandReentranceBlockAsync<T>(Expression<Func<IAsyncCommand<T>>> command,Func<T,Task> execute) {
			return GetCommand(GetPropertyName(command),() => new AsyncCommand<T>(execute));
		}

		protected IAsyncCommand<T> SetCommandReentranceBlockAsync<T>(Func<T,Task> execute,[CallerMemberName] string commandName="") {
			return GetCommand(commandName,() => new AsyncCommand<T>(execute));
		}

		///<summary>A command that runs the task, also while an earlier run has not finished.</summary>
		protected IAsyncCommand SetCommandReentranceAllowAsync(Expression<Func<object>> command,Func<Task> execute) {
			return GetCommand(GetPropertyName(command),() => new AsyncCommand(execute,allowReentrance:true));
		}

		protected IAsyncCommand<T> SetCommandReentranceAllowAsync<T>(Expression<Func<IAsyncCommand<T>>> command,Func<T,Task> execute) {
			return GetCommand(GetPropertyName(command),() => new AsyncCommand<T>(execute,allowReentrance:true));
		}

		private TCommand GetCommand<TCommand>(string name,Func<TCommand> funcMake) {
			lock(_dictCommands) {
				if(!_dictCommands.TryGetValue(name,out object command) || !(command is TCommand)) {
					command=funcMake();
					_dictCommands[name]=command;
				}
				return (TCommand)command;
			}
		}

		///<summary>The name of the member that the expression reads: () => Header gives "Header".</summary>
		public static string GetPropertyName(LambdaExpression expression) {
			Expression body=expression.Body;
			while(body is UnaryExpression unary) {
				body=unary.Operand;
			}
			if(body is MemberExpression member) {
				return member.Member.Name;
			}
			throw new ArgumentException("The expression must read a property: "+expression);
		}
	}
}
