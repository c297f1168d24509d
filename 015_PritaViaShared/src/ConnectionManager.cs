/*
 * Runs network work and keeps work that failed with a WebException queued for retry, so a caller
 * awaiting RunUntilCompletion resumes only when that work succeeds, fails another way, or runs out
 * of attempts. Queued items are retried on a repeating timer tick while Internet access is
 * reported, and whenever connectivity changes to Internet. Each waiting caller is parked on its
 * own semaphore until a retry or OnEnd releases it. The RunWebMethod wrappers instead make a
 * single attempt, optionally behind a loading page, and turn each exception kind into a handler
 * call and a false result.
 */
using Xamarin.Essentials;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Patient;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared
{
    public class ConnectionManager : ManagerAbs
    {
        /// <summary>
        /// Shared instance; ClearInstance swaps in a fresh manager with an empty retry list.
        /// </summary>
        public static ConnectionManager Inst { get; private set; } = new ConnectionManager();

        /// <summary>
        /// Read only when StartTimer runs, so a change takes effect at the next start.
        /// </summary>
        public double TimerSeconds = 30;

        /// <summary>
        /// Counts failed retries only, not the first run in RunUntilCompletion, so a task can run
        /// up to four times.
        /// </summary>
        public readonly int MaxRequestAttempts = 3;

        /// <summary>
        /// Replaced, never cleared in place, so RetryTaskList can enumerate the old list while
        /// retries add to the new one.
        /// </summary>
        private List<RetryTaskItem> _listFailedTasks = new List<RetryTaskItem>();
        private object _lockList = new object();

        #region Manager Abstract Methods

        public override void ClearInstance()
        {
            Inst = new ConnectionManager();
        }
        protected override async Task OnInit()
        {
            Injection.Resolve<IConnectivity>().RegisterForConnectionChanged(Connectivity_ConnectivityChanged);
            StartTimer();
        }
        protected override async Task OnResume()
        {
            //Just incase time has been stuck in a hidden page.
            StartTimer();
        }
        protected override async Task OnEnd()
        {
            Injection.Resolve<IConnectivity>().UnregisterForConnectionChange();
            // Items already handed to RetryTaskList are no longer in this list and are not
            // released here.
            lock (_lockList)
            {
                // Dropped items are released with a WebException, so any caller still awaiting
                // RunUntilCompletion is not left blocked.
                foreach (RetryTaskItem retryItem in _listFailedTasks)
                {
                    retryItem.Exception = new WebException("The connection manager ended before the task completed.");
                    retryItem.LockFinish.Release();
                }
                _listFailedTasks = new List<RetryTaskItem>();
            }
        }
        #endregion Manager Abstract Methods

        private void StartTimer()
        {
            // The callback's return value decides whether Device.StartTimer schedules another
            // tick.
            Device.StartTimer(TimeSpan.FromSeconds(TimerSeconds), () =>
            {
                //Connection isn't available so end network attempts for a period of time.
                if (Injection.Resolve<IConnectivity>().GetNetworkAccess() != NetworkAccess.Internet)
                {
                    // Without Internet access this tick skips retrying.
                    return !_hasEndBeenRequested && !_isManagerPaused;
                }

                RetryTaskList();
                return !_hasEndBeenRequested && !_isManagerPaused;//This determines if timer repeats or not.
            });
        }

        /// <summary>
        /// Runs the work once, and if it throws a WebException, queues it and waits until the retry
        /// logic releases it. Exceptions of any other type are rethrown at once.
        /// </summary>
        public async Task RunUntilCompletion(Func<Task> taskToRun)
        {
            try
            {
                await Task.Run(taskToRun);
            }
            catch (Exception e)
            {
                if (!(e is WebException))
                {
                    throw;
                }

                // Starts with one slot and takes it right away, so the WaitAsync below blocks
                // until some other path calls Release.
                SemaphoreSlim lockFinish = new SemaphoreSlim(1);
                lockFinish.Wait();

                RetryTaskItem retryItem = new RetryTaskItem { TaskToComplete = taskToRun, LockFinish = lockFinish };
                lock (_lockList)
                {
                    _listFailedTasks.Add(retryItem);
                }
                await lockFinish.WaitAsync();

                // Set by RetryTaskList for a non-web failure or the final failed attempt, or by
                // OnEnd.
                if (retryItem.Exception != null)
                {
                    throw retryItem.Exception;
                }
            }
        }


        /// <summary>
        /// The loading page is hidden in finally, so it is also hidden if RunWebMethod throws, for
        /// example from a handler.
        /// </summary>
        public async Task<bool> RunWebMethodShowLoading(ViewModelBase vm, string loadingMessage, Func<Task> webMethod, Func<WebException, Task> onWebException, Func<XamException, Task> onXamException, Func<Exception, Task> onUnhandledException, bool doSubmitBugOnUnhandled = true)
        {
            bool retVal = false;

            try
            {
                if (vm != null)
                {
                    await vm.ShowLoadingPage(loadingMessage);
                }
                retVal = await RunWebMethod(webMethod, onWebException, onXamException, onUnhandledException, doSubmitBugOnUnhandled);
            }
            finally
            {
                if (vm != null)
                {
                    await vm.HideLoadingPage();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns true only when webMethod finishes without throwing. Catch order matters:
        /// WebException and XamException get their own handlers, and anything else goes to
        /// onUnhandledException. An exception thrown by a handler reaches the caller.
        /// </summary>
        public async Task<bool> RunWebMethod(Func<Task> webMethod, Func<WebException, Task> onWebException, Func<XamException, Task> onXamException, Func<Exception, Task> onUnhandledException, bool doSubmitBugOnUnhandled = true)
        {
            try
            {
                await webMethod();
                return true;
            }
            catch (WebException webEx)
            {
                await onWebException(webEx);
            }
            catch (XamException xamEx)
            {
                await onXamException(xamEx);
            }
            catch (Exception e)
            {
                await onUnhandledException(e);
                if (doSubmitBugOnUnhandled)
                {
                    // Only exceptions of other types are submitted, never web or Xam ones.
                    ODException.SubmitUnhandledException.Invoke(e, false);
                }
            }

            return false;
        }

        public async Task<byte[]> RunWebGetMobileDataBytes(ViewModelBase vm, long mobileDataByteNum)
        {
            // Assigned inside the lambda; it stays null if the call fails.
            byte[] bytes = null;
            string error = "";
            if (!await ConnectionManager.Inst.RunWebMethodShowLoading(vm, "Loading Data...", async () =>
            {
                bytes = await Injection.Resolve<ICheckinStart>().GetMobileDataBytes(mobileDataByteNum);
            },
            async (webEx) =>
            {
                error = $"Error while attempting retrieve data:{webEx.Message}";
            },
            async (xamEx) =>
            {
                error = xamEx.Message;
            },
            async (e) =>
            {
                error = $"Error while attempting retrieve data: {e.Message}";
            }))
            {
                // Every failure path sets error before this toast, and the caller gets null
                // instead of bytes.
                Injection.Resolve<IToast>().ShowToastError(error);
                return null;
            }

            return bytes;
        }

        public async Task<bool> TryRunWebSetPatient(ViewModelBase vm, long patNum)
        {
            // Null means success, because only the handlers assign it.
            string error = null;
            if (!await Inst.RunWebMethodShowLoading(vm, "Associating patient to device...", async () =>
            {
                await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(patNum);
            },
            async (webEx) =>
            {
                error = "A connection error occurred while setting the device's patient. Make sure your device is connected to the Internet.";
            },
            async (xamEx) =>
            {
                error = xamEx.Message;
            },
            async (ex) =>
            {
                error = "An unknown error occurred while setting the device's patient.";
            }))
            {
                Injection.Resolve<IToast>().ShowToastError(error);
            }

            return error.IsNullOrEmpty();
        }

        #region Event Handling

        /// <summary>
        /// Any change that reports Internet access retries the queue at once, without waiting for
        /// the timer.
        /// </summary>
        public void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess != NetworkAccess.Internet)
            {
                return;
            }

            RetryTaskList();
        }

        #endregion Event Handling

        private void RetryTaskList()
        {
            List<RetryTaskItem> listTasksToRetry;
            lock (_lockList)
            {
                // Swaps the list under the lock so retries run outside it and can add to the new
                // list without a deadlock.
                listTasksToRetry = _listFailedTasks;
                _listFailedTasks = new List<RetryTaskItem>();
            }

            foreach (RetryTaskItem retryTask in listTasksToRetry)
            {
                // Each item is retried on its own task, so one slow request does not delay the
                // others.
                ManagerFireAndForget(Task.Run(
                    async () =>
                    {
                        try
                        {
                            await retryTask.TaskToComplete();
                            retryTask.LockFinish.Release();
                        }
                        catch (Exception e)
                        {
                            retryTask.NumberOfFailedAttempts++;
                            // For example, after the third failed retry NumberOfFailedAttempts is
                            // 3, which equals MaxRequestAttempts, so the item stops and its caller
                            // gets this exception.
                            if (!(e is WebException) || retryTask.NumberOfFailedAttempts >= MaxRequestAttempts)//Not a WebException or too many failures, so stop and return the exception.
                            {
                                retryTask.Exception = e;
                                retryTask.LockFinish.Release();
                            }
                            else//Make sure there was a web exception and retry
                            {
                                lock (_lockList)
                                {
                                    // The item waits in the new list for the next timer tick or
                                    // connectivity change.
                                    _listFailedTasks.Add(retryTask);
                                }
                            }
                        }
                    }
                    ), true);
            }
        }

        /// <summary>
        /// Links a queued function to the semaphore its caller awaits, plus the exception to
        /// rethrow and the count of failed retries.
        /// </summary>
        private class RetryTaskItem
        {
            public Func<Task> TaskToComplete;
            public SemaphoreSlim LockFinish;
            public Exception Exception;
            public int NumberOfFailedAttempts;
        }
    }
}
