using System;
using System.Threading.Tasks;

namespace PritaVia.Base {
	///<summary>A command that runs a task. Unless reentrance is allowed, a second execute while the task still runs is dropped, and
	///CanExecute is false for that time (so a double tap runs the command once).</summary>
	public class AsyncCommand : AsyncCommand<object>, IAsyncCommand {
		public AsyncCommand(Func<Task> execute,Func<bool> canExecute=null,bool allowReentrance=false)
			: base(x => execute(),canExecute==null ? null : x => canExecute(),allowReentrance) {
		}

		public bool CanExecute() {
			return CanExecute(null);
		}

		public Task ExecuteAsync() {
			return ExecuteAsync(null);
		}
	}

	///<summary>AsyncCommand that takes a parameter of type T.</summary>
	public class AsyncCommand<T> : IAsyncCommand<T> {
		private readonly Func<T,Task> _execute;
		private readonly Func<T,bool> _canExecute;
		private readonly bool _allowReentrance;
		private bool _isExecuting;

		public event EventHandler CanExecuteChanged;

		public AsyncCommand(Func<T,Task> execute,Func<T,bool> canExecute=null,bool allowReentrance=false) {
			_execute=execute;
			_canExecute=canExecute;
			_allowReentrance=allowReentrance;
		}

		public bool CanExecute(T parameter) {
			return (_allowReentrance || !_isExecuting) && (_canExecute?.Invoke(parameter) ?? true);
		}

		public async Task ExecuteAsync(T parameter) {
			if(!CanExecute(parameter)) {
				return;
			}
			SetIsExecuting(true);
			try {
				await _execute(parameter);
			}
			finally {
				SetIsExecuting(false);
			}
		}

		private void SetIsExecuting(bool isExecuting) {
			if(_allowReentrance) {
				return;
			}
			_isExecuting=isExecuting;
			CanExecuteChanged?.Invoke(this,EventArgs.Empty);
		}

		private static T ToParameter(object parameter) {
			return parameter is T t ? t : default(T);
		}

		bool System.Windows.Input.ICommand.CanExecute(object parameter) {
			return CanExecute(ToParameter(parameter));
		}

		async void System.Windows.Input.ICommand.Execute(object parameter) {
			await ExecuteAsync(ToParameter(parameter));
		}
	}
}
