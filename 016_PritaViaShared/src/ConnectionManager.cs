using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Threading;
using PritaVia.Base;
using PritaVia.Base;
using System.Runtime.InteropServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using RenneRen;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard;
using System.Linq;

namespace PritaVia.Shared {
	public class ConnectionManager:ManagerAbs {
		public static ConnectionManager Inst { get; private set; } = new ConnectionManager();
		private List<RetryTaskItem> _listFailedTasks = new List<RetryTaskItem>();
		private readonly object _lockList = new object();
		public double TimerSeconds=30;
		public readonly int MaxRequestAttempts=3;

		public override void ClearInstance() {
			// A fresh instance is made, with an empty retry list and no timer.
			Inst=new ConnectionManager();
		}

		protected override async Task OnInit() {
			Injection.Resolve<IConnectivity>().RegisterForConnectionChanged(Connectivity_ConnectivityChanged);
			StartTimer();
		}

		protected override async Task OnResume() {
			StartTimer();
		}

		protected override async Task OnEnd() {
			Injection.Resolve<IConnectivity>().UnregisterForConnectionChange();
			lock(_lockList) {
				// The list is replaced rather than cleared, so a RetryTaskList pass already
				// holding the old list is not affected. Queued tasks fail with a WebException, as when
				// their retries run out, and their callers stop waiting.
				foreach(RetryTaskItem retryTask in _listFailedTasks) {
					retryTask.Exception=new WebException("The connection manager ended before the task completed.");
					retryTask.LockFinish.Release();
				}
				_listFailedTasks=new List<RetryTaskItem>();
			}
		}

		private void StartTimer() {
			Device.StartTimer(TimeSpan.FromSeconds(TimerSeconds),() => {
				// The timer only retries while there is Internet access. It is a fallback for when
				// no connectivity-changed event arrives.
				if(Injection.Resolve<IConnectivity>().GetNetworkAccess()==NetworkAccess.Internet) {
					RetryTaskList();
				}
				// Returning false stops the Device timer. OnResume starts it again.
				return (!_hasEndBeenRequested)&&(!_isManagerPaused);//if ending, stops timer
			});
		}

		///<summary>If an exception is thrown by the method, and connection status is unstable, the request will be saved to be retried upon connection change.
		///Any other exceptions will be passed to caller. Not for methods that should only be attempted a single time.</summary>
		public async Task RunUntilCompletion(Func<Task> taskToRun) {
			try {
				await Task.Run(taskToRun);
			} catch(Exception ex) {
				if(ex is WebException) {
					// The semaphore starts with a count of 1 and is taken at once, so the
					// WaitAsync below blocks until some other code calls Release.
					SemaphoreSlim semaphoreLockFinish=new SemaphoreSlim(1);//open by default
					semaphoreLockFinish.Wait();//immediately hold once
					// Only a WebException is queued for a retry. Any other exception goes straight
					// back to the caller.
					RetryTaskItem retryItem=new RetryTaskItem() { TaskToComplete=taskToRun,LockFinish=semaphoreLockFinish };
					lock(_lockList) {
						_listFailedTasks.Add(retryItem);
					}
					// The caller stays suspended here until a retry either succeeds or gives up.
					// It is resumed only by one of the two Release calls in RetryTaskList.
					await semaphoreLockFinish.WaitAsync();//Holds here until next release, triggered by retried task completion attempt
					if(retryItem.Exception!=null) {
						throw retryItem.Exception;//gives caller awareness of exception
					}
					return;
				}
				else {
					throw;//gives caller awareness of exception
				}
			}
		}

		/// <summary>Takes an IViewModel instance and displays a loading message throughout the duration of the webMethod being run.
		/// If an exception is thrown by the method, either the onWebException or onUnhandledException call-backs will trigger to handle the situation.
		/// Any exceptions of inheritance ToastException will be toasted without the need for a call-back.
		/// If doSubmitBugOnUnhandled is set to true, any uncaught exceptions will automatically get submitted as a bug when onUnhandledException completes.</summary>
		public async Task<bool> RunWebMethodShowLoading(ViewModelBase vm,string loadingMessage,Func<Task> webMethod,
						Func<WebException,Task> onWebException,Func<XamException,Task> onXamException,Func<Exception,Task> onUnhandledException,
						bool doSubmitBugOnUnhandled=true) {
			bool retVal=false;
			try {
				if(vm!=null) {
					await vm.ShowLoadingPage(loadingMessage);
				}
				retVal=await RunWebMethod(webMethod,onWebException,onXamException,onUnhandledException,doSubmitBugOnUnhandled);
			}
			finally {
				if(vm!=null) {
					await vm.HideLoadingPage();
				}
			}
			return retVal;
		}

		/// <summary>Runs the given webMethod. Handles any exceptions that might be thrown using the appropriate callbacks if provided.
		/// Returns true if the webMethod executes successfully, false otherwise.
		/// If no handling callback is provided for an expected exception, the exception is toasted to the user.
		/// </summary>
		public async Task<bool> RunWebMethod(Func<Task> webMethod,Func<WebException,Task> onWebException,Func<XamException,Task> onXamException,Func<Exception,Task> onUnhandledException,
						bool doSubmitBugOnUnhandled=true) {
			try {
				await webMethod();
				return true;
			}
			catch(WebException webEx) {
				await onWebException(webEx);
			}
			catch(XamException ex) {
				await onXamException(ex);
			}
			catch(Exception ex) {
				// The callback runs before the bug is submitted.
				await onUnhandledException(ex);
				if(doSubmitBugOnUnhandled) {
					//Submit bug
					ODException.SubmitUnhandledException.Invoke(ex,false);
				}
			}
			// This is reached only after one of the callbacks has handled the exception.
			return false;
		}

		///<summary>Exactly like RunWebMethod except that webMethod must be an Action bound method with category Dictionary<string,YNU>.
		///The passed in dictionary is always empty the first time webMethod is executed but will be filled with all the prompt responses from the user
		///the next time webMethod is called.
		///onInputNeeded should return true when the user says yes to the prompt and false when the user says no to the prompt.
		///If the developer does want to submit a bug report doBreakOnDecline should be set to false. If a user declines a prompt this means the bug report 
		///is intended to be submitted.
		///</summary>
		public async Task<bool> RunWebMethodWithInput(Func<Dictionary<string,YNU>,Task> webMethod,Func<string,Task<bool>> onInputNeeded,
						Func<WebException,Task> onWebException,Func<XamException,Task> onXamException,Func<Exception,Task> onUnhandledException,
						bool doSubmitBugOnUnhandled=true,bool doBreakOnDecline=true) {
			//We set a hard cap at 100 times through the loop here so that infinite loops don't totally lock up the user from doing anything
			//In theory, this should never happen since the server should only prompt Xamarin users for unique inputs, (each input should only prompt for one
			//type of input one per prompt).
			int runCount=0;
			Dictionary<string,YNU> dictPromptResponses=new Dictionary<string,YNU>();
			// This caps the prompt loop at 100 runs, so a server that keeps prompting cannot lock
			// up the app.
			while(runCount<100) {
				runCount++;
				try {
					await webMethod(dictPromptResponses);
					//This method should throw an exception if the input wasn't cleared by their response in dictPromptResponses
					return true;
				}
				catch(WebException webEx) {
					await onWebException(webEx);
					break;
				}
				catch(XamInputException xamInputEx) {
					YNU userSelection=YNU.Undefined;
					bool yes=await onInputNeeded(xamInputEx.Message);
					if(yes) {
						userSelection=YNU.Yes;
					}
					else {
						userSelection=YNU.No;
						// Declining a prompt ends the loop with false unless doBreakOnDecline is
						// false. In that case the No answer is recorded and the method runs again.
						if(doBreakOnDecline) {
							break;
						}
					}
					// The response is keyed by the prompt's Identifier. The next call to webMethod
					// carries every answer given so far.
					dictPromptResponses.Add(xamInputEx.Identifier,userSelection);
				}
				catch(XamException xamEx) {
					await onXamException(xamEx);
					break;
				}
				catch(Exception ex) {
					await onUnhandledException(ex);
					if(doSubmitBugOnUnhandled) {
						//Submit bug
						ODException.SubmitUnhandledException.Invoke(ex,false);
					}
					break;
				}
			}
			return false;
		}

		///<summary>Either returns the next set of bytes from the server or null if the server says nothing else is pending.</summary>
		public async Task<byte[]> RunWebGetMobileDataBytes(ViewModelBase vm,long mobileDataByteNum) {
			byte[] bytes=null;
			string error="";
			//non-routine connection (live method call), if fails, abort
			if(!(await ConnectionManager.Inst.RunWebMethodShowLoading(vm,"Loading Data...",async () => {
				bytes=await Injection.Resolve<ICheckinStart>().GetMobileDataBytes(mobileDataByteNum);
			},async (WebException webEx) => {
				error="Error while attempting retrieve data:"+webEx.Message;
			},async (XamException ex) => {
				error=ex.Message;
			},async (Exception ex) => {
				error="Error while attempting retrieve data: "+ex.Message;
			}))) {
				Injection.Resolve<IToast>().ShowToastError(error,ToastLength.Long);
				// Null is returned both on failure and when nothing is pending, so callers cannot
				// tell the two apart from the result alone.
				return null;
			}
			return bytes;
		}

		public async Task<bool> TryRunWebSetPatient(ViewModelBase vm,long patNum) {
			string error=null;
			if(!(await ConnectionManager.Inst.RunWebMethodShowLoading(vm,"Associating patient to device...",async () => {
				await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(patNum);
			},async (WebException webEx) => {
				error="A connection error occurred while setting the device's patient. Make sure your device is connected to the Internet.";
			},async (XamException ex) => {
				error=ex.Message;
			},async (Exception ex) => {
				error="An unknown error occurred while setting the device's patient.";
			},true))) {//should submit bug on unhandled exceptions
				Injection.Resolve<IToast>().ShowToastError(error,ToastLength.Long);
			}
			// error stays null only when no exception callback ran, so the result matches the
			// success of the call.
			return error.IsNullOrEmpty();
		}

		///<summary>Triggered by Xamarin Essentials</summary>
		public void Connectivity_ConnectivityChanged(object sender,ConnectivityChangedEventArgs e) {
			if(e.NetworkAccess!=NetworkAccess.Internet) {
				return;//some sort of connection lost
			}
			RetryTaskList();
		}

		private void RetryTaskList() {
			//resume connection-poor requests
			List<RetryTaskItem> listTasks;
			lock(_lockList) {
				// The list is swapped out under the lock. That way the retries run outside the
				// lock, and items that fail again go into the new list for the next round instead
				// of the one being walked.
				listTasks=_listFailedTasks;
				_listFailedTasks=new List<RetryTaskItem>();
			}
			foreach(RetryTaskItem retryTask in listTasks) {
				// Each retry runs on its own task, so one slow request does not hold back the
				// rest.
				ManagerFireAndForget(Task.Run(async() => {
					try {
						await retryTask.TaskToComplete(); 
						retryTask.LockFinish.Release();//Successful run, release to end await RunFailedTask
					} catch(Exception ex) {
						// The first failure in RunUntilCompletion is not counted. With
						// MaxRequestAttempts=3, a task gets its first try plus up to three
						// retries. The third failed retry, or any failure that is not a
						// WebException, ends the wait.
						retryTask.NumberOfFailedAttempts++;
						if(ex is WebException && retryTask.NumberOfFailedAttempts<MaxRequestAttempts) {
							lock(_lockList) {
								 _listFailedTasks.Add(retryTask);
							}
						}
						else {
							// The exception is set before Release so the waiting caller sees it
							// and rethrows it.
							retryTask.Exception=ex;
							retryTask.LockFinish.Release();//Failed run, release to end await RunFailedTask
						}
						return;
					}
				}),true);
			}
		}

		/// <summary>
		/// This holds a queued request, the semaphore its caller waits on, the final exception if
		/// it gave up, and its count of failed retries.
		/// </summary>
		private class RetryTaskItem {
			public Func<Task> TaskToComplete;
			public SemaphoreSlim LockFinish;
			public Exception Exception;
			public int NumberOfFailedAttempts;
		}

	}
}
