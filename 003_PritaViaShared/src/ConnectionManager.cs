using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared {
	///<summary>Handles managing the status of pending web methods and their completion.</summary>
	public class ConnectionManager : ManagerAbs {
		#region Fields
		///<summary>Contains the list of failed web methods and their completion.</summary>
		private List<RetryTaskItem> _listFailedTasks = new List<RetryTaskItem>();
		///<summary>Lock object to protect access to _listFailedTasks.</summary>
		private object _lockList = new object();
		#endregion Fields

		#region Properties
		///<summary>DI property.</summary>
		public static ConnectionManager Inst { get; private set; } = new ConnectionManager();
		#endregion Properties

		#region Methods - Public
		///<summary>Reset all varibles to their original state.</summary>
		public override void ClearInstance() {
			// Replaces the shared instance instead of resetting fields, so callers holding the old
			// instance keep its pending list.
			Inst = new ConnectionManager();
		}

		#endregion Methods - Public

		#region Methods - Private		
		///<summary>Runs when the manager is initialized. Sets up the connection to start checking for network connection changes.</summary>
		protected override async Task OnInit() {
			// The connection-change event and the timer both trigger retries; the event reacts at
			// once, and the timer covers changes the event misses.
			Injection.Resolve<IConnectivity>().RegisterForConnectionChanged(Connectivity_ConnectivityChanged);
			StartTimer();
		}

		///<summary>Runs when the manager is resumed. Makes sure the thread timer is running.</summary>
		protected override async Task OnResume() {
			StartTimer();
		}

		///<summary>Runs when the manager is ended. Unregisters the listener and clears out all failed tasks.</summary>
		protected override async Task OnEnd() {
			Injection.Resolve<IConnectivity>().UnregisterForConnectionChange();
			lock(_lockList) {
				// Queued tasks fail with a WebException, as when their retries run out, and their
				// semaphores are released, so their callers stop waiting.
				foreach(RetryTaskItem retryTask in _listFailedTasks) {
					retryTask.Exception=new WebException("The connection manager ended before the task completed.");
					retryTask.LockFinish.Release();
				}
				_listFailedTasks = new List<RetryTaskItem>();
			}
		}

		///<summary>Runs a timer that check for tasks if the connection is now valid, and if the manager is still running, will know to stop looping the thread.</summary>
		private void StartTimer() {
			//Start the timer to check the connection
			Device.StartTimer(TimeSpan.FromSeconds(TimerSeconds), () => {
				//If internet access is valid, then we want to retry all current tasks
				//This should also trigger once internet connection is regained, a number of second set by the timer seconds so that calls can be made consecutively but not too quickly
				if(Injection.Resolve<IConnectivity>().GetNetworkAccess() == Xamarin.Essentials.NetworkAccess.Internet) {
					// Runs on every tick while online, even when no tasks are queued.
					RetryTaskList();
				}
				//if end has been called, we want to end the thread called
				return !_hasEndBeenRequested && !_isManagerPaused;
			});
		}
		#endregion Methods - Private

		#region Methods - Web Method Utilities		
		///<summary>Runs the defined task. If the connection is lost, the task will complete once a connection is regained and this method will not return until then. Will only retry on WebExceptions.<para/>
		///throws: If the task errors, no matter what the reason is (connection lost or otherwise), the error will be thrown once when this method is called.</summary>
		public async Task RunUntilCompletion(Func<Task> taskToRun) {
			try {
				// Task.Run moves the work off the calling thread, for example the UI thread.
				await Task.Run(taskToRun);
			}
			catch (Exception e){
				// Only WebException is treated as a connection loss and queued; any other
				// exception is rethrown at once.
				if(e is WebException){//If a WebException occurs, assume it has to do with connection and attempt to rerun.
					// Starts with one slot, taken right away, so the later WaitAsync blocks until
					// a retry releases it.
					SemaphoreSlim lockFinish = new SemaphoreSlim(1);
					//First lock that will be used to continue the function started during the second method calling after a web exception is thrown, this object will not free until the task is completed
					lockFinish.Wait();
					//Add the task item to the retry list after the lock is in place for completion
					RetryTaskItem retryItem = new RetryTaskItem() {
						TaskToComplete = taskToRun,
						LockFinish = lockFinish,
					};
					// Queued only after the semaphore is taken, so a retry that finishes straight
					// away cannot release it early.
					lock(_lockList) {
						_listFailedTasks.Add(retryItem);
					}
					//Attempts to get the lock again, which will block until the task is completed
					await lockFinish.WaitAsync();
					if(retryItem.Exception != null) {
						// Rethrows the final error from the retry; the caller sees it once, after
						// up to MaxRequestAttempts retries.
						throw retryItem.Exception;
					}
				}
				else {
					throw;
				}
			}
		}

		///<summary>A utility method that can be used to run web methods with a loading page, hiding the loading page after the method returns or an error showing. Catches WebExceptions, XamExceptions and general Exceptions, and for each type of exception, an Action is supplied that allows the specified error callbacks.  Returns true if the method runs successfully.</summary>
		public async Task<bool> RunWebMethodShowLoading(ViewModelBase vm, string loadingMessage, Func<Task> webMethod, Func<WebException, Task> onWebException, Func<XamException, Task> onXamException, Func<Exception, Task> onUnhandledException, bool doSubmitBugOnUnhandled=true) {
			bool retVal=false;
			try {
				if(vm != null) {
					await vm.ShowLoadingPage(loadingMessage);
				}
				// The finally block hides the loading page even if a callback throws.
				retVal=await RunWebMethod(webMethod, onWebException, onXamException, onUnhandledException, doSubmitBugOnUnhandled);
			}
			finally {
				if(vm != null) {
					await vm.HideLoadingPage();
				}
			}
			return retVal;
		}

		///<summary>A utility method that can be used to run web methods, and for each type of exception, an Action is supplied that allows the specified error callback.
		///Catches WebExceptions, XamExceptions and general Exceptions, and for each type of exception, an Action is supplied that allows the specified error callback.</summary>
		public async Task<bool> RunWebMethod(Func<Task> webMethod, Func<WebException, Task> onWebException, Func<XamException, Task> onXamException, Func<Exception, Task> onUnhandledException, bool doSubmitBugOnUnhandled=true) {
			try {
				await webMethod.Invoke();
				return true;
			}
			catch(WebException e) {
				// Callbacks are invoked directly, so passing null for one of them throws inside
				// the catch.
				await onWebException(e);
			}
			catch(XamException e) {
				await onXamException(e);
				// BridgeDoSubmitBug is skipped because that action already writes its own log
				// entry.
				if(e.EServiceActionUsed!=EServiceLogEnumX.eServiceAction.BridgeDoSubmitBug) {
					// The message is cut to at most 255 characters, and an empty message stays
					// empty.
					await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(e.EServiceActionUsed, EServiceLogEnumX.eServiceType.eClipboardChart, EServiceLogEnumX.FKeyType.None, e.ClinicNum, e.PatNum, 0, PersistentProperties.LogSessionGuid, e.Message.Substring(0, Math.Min(e.Message.Length, 255)));
				}
			}
			catch(Exception e) {
				await onUnhandledException.Invoke(e);
				if(doSubmitBugOnUnhandled) {
					ODException.SubmitUnhandledException(e);
				}
			}
			return false;
		}

		///<summary>A utility method that can be used to run web methods wherein there is a need to respond to an input prompt from the server.
		///Catches WebExceptions, XamExceptions, XamInputExceptions and general Exceptions.</summary>
		public async Task<bool> RunWebMethodWithInput(Func<Dictionary<string, YNU>, Task> webMethod, Func<string, Task<bool>> onInputNeeded, Func<WebException, Task> onWebException, Func<XamException, Task> onXamException, Func<Exception, Task> onUnhandledException, bool doSubmitBugOnUnhandled=true, bool doBreakOnDecline=true) {
			// Limits the prompt loop to 100 runs so a server that keeps asking cannot loop
			// forever.
			int runCount = 0;
			Dictionary<string, YNU> dictPromptResponses = new Dictionary<string, YNU>();
			while(runCount<100) {
				runCount++;
				try {
					// Each run sends every answer collected so far, so the server sees earlier
					// prompts already answered.
					await webMethod.Invoke(dictPromptResponses);
					return true;
				}
				catch(WebException e) {
					await onWebException(e);
					break;
				}
				catch(XamInputException eIn) {
					if(await onInputNeeded(eIn.Message)) {
						// Dictionary.Add throws if the same identifier comes back, and that
						// exception escapes this method.
						dictPromptResponses.Add(eIn.Identifier, YNU.Y);
					}
					else {
						dictPromptResponses.Add(eIn.Identifier, YNU.N);
						// When a decline does not stop the loop, the call is retried with an N
						// answer.
						if(doBreakOnDecline) {
							break;
						}
					}
				}
				catch(XamException e) {
					await onXamException(e);
					if(e.EServiceActionUsed==EServiceLogEnumX.eServiceAction.BridgeDoSubmitBug) {//Do not create an EService log entry if DoSubmitBug was called, because DoSubmitBug will create an entry.
						break;
					}
					//Inject here instead of the base constructor, because other Xam-level dlls do not have access to Resolve.
					await Injection.Resolve<IEServiceLogger>().MakeEServiceLogEntry(e.EServiceActionUsed, EServiceLogEnumX.eServiceType.eClipboardChart, EServiceLogEnumX.FKeyType.None, e.ClinicNum, e.PatNum, 0, PersistentProperties.LogSessionGuid, e.Message.Substring(0, Math.Min(e.Message.Length, 255)));
					break;
				}
				catch(Exception e) {
					await onUnhandledException.Invoke(e);
					// Both paths leave the loop; the bug is only submitted when
					// doSubmitBugOnUnhandled is true.
					if(!doSubmitBugOnUnhandled) {
						break;
					}
					ODException.SubmitUnhandledException(e);
					break;
				}
			}
			return false;
		}

		///<summary>Gets the contents of a given network stream based on byte number. Will show loading and hide loading as well</summary>
		public async Task<byte[]> RunWebGetMobileDataBytes(ViewModelBase vm, long mobileDataByteNum) {
			byte[] bytes = null;
			string error = "";
			// On failure a toast shows the error and null is returned; on success the bytes may
			// still be null if the service returned null.
			if(!await Inst.RunWebMethodShowLoading(vm, "Loading Data...", async () => {
				bytes = await Injection.Resolve<ICheckinStart>().GetMobileDataBytes(mobileDataByteNum);
			}, async e => {
				error = "Error while attempting retrieve data:" + e.Message;
			}, async e => {
				error = e.Message;
			}, async e => {
				error = "Error while attempting retrieve data: " + e.Message;
			})) {
				Injection.Resolve<IToast>().ShowToastError(error);
				return null;
			}
			return bytes;
		}

		/// <summary>Tries to run the web method "SetPatientFromDevice", which associates a patient's PatNum with the eClipboard device in the database.
		/// Will show a loading spinner and a modal error message if an exception occurs.
		/// Returns true if successful, and false if unsuccessful.</summary>
		public async Task<bool> TryRunWebSetPatient(ViewModelBase vm, long patNum) {
			// Stays null on success; any failure callback sets it to a non-empty message.
			string error = null;
			if(!await Inst.RunWebMethodShowLoading(vm, "Associating patient to device...", async () => {
				await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(patNum);
			}, async webEx => {
				error = "A connection error occurred while setting the device's patient. Make sure your device is connected to the Internet.";
			}, async xamEx => {
				error = xamEx.Message;
			}, async ex => {
				error = "An unknown error occurred while setting the device's patient.";
			})) {
				Injection.Resolve<IToast>().ShowToastError(error);
			}
			// Success is read from the error text, not from the return value of
			// RunWebMethodShowLoading.
			return error.IsNullOrEmpty();
		}
		#endregion Methods - Web Method Utilities

		#region Events
		///<summary>Event called to check the Connection type. The handler then makes sure that internet exists and checks the Retry List if it does.</summary>
		public void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e) {
			// Connection is not valid, no need to validate since a timer will validate this periodically
			if (e.NetworkAccess != NetworkAccess.Internet) {
				// Offline changes are ignored; queued tasks wait for internet or the next timer
				// tick.
				return;
			}

			// The network conditions have changed and internet exists, so attempt to validate the connection
			RetryTaskList();
		}

		///<summary>Retries all failed tasks that are currently in a list of failed tasks.</summary>
		private void RetryTaskList() {
			//setup locks to make sure the list to retry is isolated
			List<RetryTaskItem> listToRetry;
			// Swaps in a new list under the lock, so tasks that fail again during this pass wait
			// for the next pass.
			lock(_lockList) {
				listToRetry=_listFailedTasks;
				_listFailedTasks=new List<RetryTaskItem>();
			}
			//go throuhg every task, and start a new task to attempt completion
			foreach(RetryTaskItem retryTask in listToRetry) {
				ManagerFireAndForget(Task.Run(async () => {
					try {
						await retryTask.TaskToComplete();
						// A successful run releases the waiting caller in RunUntilCompletion.
						retryTask.LockFinish.Release();
					}
					catch(Exception e) {//When the task throws a catch here
						// The first failure in RunUntilCompletion is not counted, so a task runs
						// at most 1 + MaxRequestAttempts times; with 3 that is 4 runs.
						retryTask.NumberOfFailedAttempts++;
						//If it was a web exception, and the maximum attempts have not been hit, then we readd the task for retry
						//Otherwise, we alert the sender that the task has failed
						if(e is WebException && retryTask.NumberOfFailedAttempts<MaxRequestAttempts) {
							lock(_lockList) {
								_listFailedTasks.Add(retryTask);
							}
						}
						else {
							// The exception is set before Release so the waiting caller sees it
							// when it wakes.
							retryTask.Exception=e;
							retryTask.LockFinish.Release();
						}


					}
				}));
			}
		}

		#endregion Events

		#region Classes
		///<summary>Item that will be used to handle status of a web method that is attempting completion.</summary>
		private class RetryTaskItem {
			///<summary>The task to start for completion</summary>
			public Func<Task> TaskToComplete;
			///<summary>Used to notify the User that the Task has attempted to resolve and either completed or errored.</summary>
			public SemaphoreSlim LockFinish;
			///<summary>If this item throws an exception before completing, this object will be populated based on the exception.</summary>
			public Exception Exception;
			///<summary>Keeps track of the number of times a request has been made to complete the task.</summary>
			public int NumberOfFailedAttempts;
		}
		#endregion Classes

		#region Members
		///<summary>Number of seconds between attempts to simulate the loop while waiting on the internet to renew.</summary>
		public double TimerSeconds=30;
		///<summary>how many times can a WebRequest attempt to connect</summary>
		public readonly int MaxRequestAttempts=3;
		#endregion
	}
}
