// Stands in for the maker's CodeBase library (not available): ODException, the exception helpers. The callers reach it
// through the namespace PritaVia.Base.
using System;
using System.Threading.Tasks;

namespace PritaVia.Base {
	public static class ODException {
		///<summary>Sends an exception that the program did not expect to the maker. The app sets the receiver at start;
		///doNavigateUserToErrorPage tells whether the user is shown the error page (not by default: a web method's caller has already
		///shown its error).</summary>
		public delegate void SubmitUnhandledExceptionDelegate(Exception ex, bool doNavigateUserToErrorPage = false);

		public static SubmitUnhandledExceptionDelegate SubmitUnhandledException;

		///<summary>Runs action; any exception it throws is dropped.</summary>
		public static void SwallowAnyException(Action action) {
			try {
				action();
			}
			catch(Exception) {
			}
		}

		///<summary>Runs func and waits for it; any exception it throws is dropped.</summary>
		public static async Task SwallowAnyException(Func<Task> func) {
			try {
				await func();
			}
			catch(Exception) {
			}
		}

		///<summary>Waits for task; a cancellation of it is dropped, any other fault is thrown on.</summary>
		public static Task SwallowTaskCanceledException(Task task) {
			return task.SwallowTaskCanceledException();
		}
	}
}
