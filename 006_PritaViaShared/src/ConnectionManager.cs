/*
 * Runs server calls and holds those that fail with a WebException for later retry.
 * RunUntilCompletion parks a failed call in a list guarded by _lockList and blocks its caller on a
 * semaphore. RetryTaskList drains that list and reruns each call in the background, releasing the
 * caller on success or after too many failures; it is driven by a repeating timer and by
 * connectivity changes to Internet. RunWebMethod instead runs a call once and routes each
 * exception kind to a handler. OnEnd releases every waiting caller with an exception.
 */
using CodeBase;
using PritaVia.Base;
using PritaVia.Shared.Checkin;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Shared {
    public class ConnectionManager : ManagerAbs {
        
        public static ConnectionManager Inst { get; private set; } = new ConnectionManager();

        /// <summary>
        /// Calls waiting for a retry. Every read and swap of this list happens under _lockList,
        /// because the timer, connectivity events and background retries all touch it.
        /// </summary>
        private List<RetryTaskItem> _listFailedTasks = new List<RetryTaskItem>();
        public double TimerSeconds = 30;
        /// <summary>
        /// A retried call gives up once its failure count reaches this number. With 3, the third
        /// failed retry hands its exception to the waiting caller.
        /// </summary>
        public readonly int MaxRequestAttempts = 3;
        object _lockList = new Object();

        public override void ClearInstance() {
            Inst = new ConnectionManager();
        }

        protected override async Task OnInit() {
            // Connectivity changes feed straight into retries, so the list drains as soon as
            // Internet access returns.
            Injection.Resolve<IConnectivity>().RegisterForConnectionChanged(Connectivity_ConnectivityChanged);
            StartTimer();
        }

        protected override async Task OnResume() {
            StartTimer();
        }

        protected override async Task OnEnd() {
            Injection.Resolve<IConnectivity>().UnregisterForConnectionChange();
            // Pending retries are dropped on end, and callers still waiting on them are
            // released with an exception.
            lock (_lockList) {
                foreach (RetryTaskItem retryTask in _listFailedTasks) {
                    retryTask.Exception = new WebException("The connection manager ended before the task completed.");
                    retryTask.LockFinish.Release();
                }
                _listFailedTasks = new List<RetryTaskItem>();
            }
        }

        private void StartTimer() {
            // The callback retries only when there is Internet access. It returns false, which
            // stops the timer, once end is requested or the manager is paused.
            Device.StartTimer(TimeSpan.FromSeconds(TimerSeconds), () => {
                if (Injection.Resolve<IConnectivity>().GetNetworkAccess() == NetworkAccess.Internet) {
                    RetryTaskList();
                }
                return !_hasEndBeenRequested && !_isManagerPaused;
            });
        }

       // Used to handle connection to server issues.
       public async Task RunUntilCompletion(Func<Task> taskToRun) {
            // A WebException turns into a wait, which ends when a retry succeeds, fails with a
            // non-web error, runs out of attempts, or the manager ends. Any other exception passes
            // straight to the caller.
            try {
                await Task.Run(taskToRun);
                return;
            } catch (Exception e) {
                if (e is WebException web) {
                    // The semaphore is created with one slot and taken at once, so the later
                    // WaitAsync blocks until a retry or OnEnd calls Release.
                    var semaphore = new SemaphoreSlim(1);
                    semaphore.Wait();
                    var retryItem = new RetryTaskItem() {
                        TaskToComplete = taskToRun,
                        LockFinish = semaphore
                    };
                    lock (_lockList) {
                        _listFailedTasks.Add(retryItem);
                    }
                    await semaphore.WaitAsync();
                    // A set Exception means the retries gave up or the manager ended. It is
                    // rethrown here; otherwise the call returns as completed.
                    if (retryItem.Exception != null) {
                        throw retryItem.Exception;
                    }
                } else {
                    throw;
                }
            }
        }

        public async Task<bool> RunWebMethodShowLoading(
            ViewModelBase vm,
            string loadingMessage,
            Func<Task> webMethod,
            Func<WebException, Task> onWebException,
            Func<XamException, Task> onXamException,
            Func<Exception, Task> onUnhandledException,
            Boolean doSubmitBugOnUnhandled = true) {

            bool retVal = false;
            // The loading page is hidden in finally, so it goes away even if a handler throws. A
            // null vm skips both show and hide.
            try {
                if (vm != null) {
                    await vm.ShowLoadingPage(loadingMessage);
                }
                retVal = await RunWebMethod(webMethod, onWebException, onXamException, onUnhandledException, doSubmitBugOnUnhandled);
            } finally {
                if (vm != null) {
                    await vm.HideLoadingPage();
                }
            }

            return retVal;
        }

        public async Task<bool> RunWebMethod(
            Func<Task> webMethod,
            Func<WebException, Task> onWebException,
            Func<XamException, Task> onXamException,
            Func<Exception, Task> onUnhandledException,
            Boolean doSubmitBugOnUnhandled = true) {
            // Returns true only when webMethod finishes. Each failure goes to the first matching
            // handler (web, then Xam, then any other) and yields false; only the last kind can be
            // reported through SubmitUnhandledException.
            try {
                await webMethod();
                return true;
            } catch (WebException we) {
                await onWebException(we);
            } catch (XamException xe) {
                await onXamException(xe);
            } catch (Exception e) {
                await onUnhandledException(e);
                if (doSubmitBugOnUnhandled) {
                    ODException.SubmitUnhandledException(e, false);
                }
            }
            return false;
        }

        public async Task<Byte[]> RunWebGetMobileDataBytes(ViewModelBase vm, long mobileDataByteNum) {
            Byte[] bytes = null;
            String error = "";
            // Each handler only records a message. On any failure that message is shown as an
            // error toast and null is returned.
            if (!await Inst.RunWebMethodShowLoading(
                vm,
                "Loading Data...",
                async () => {
                    bytes = await Injection.Resolve<ICheckinStart>().GetMobileDataBytes(mobileDataByteNum);
                },
                async (WebException e) => {
                    error = "Error while attempting retrieve data:" + e.Message;
                },
                async (XamException e) => {
                    error = e.Message;
                },
                async (Exception e) => {
                    error = "Error while attempting retrieve data: " + e.Message;
                }
            )) {
                Injection.Resolve<IToast>().ShowToastError(error);
                return null;
            }
            return bytes;
        }

        #region Connectivity
        
        public void Connectivity_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e) {
            if (e.NetworkAccess != NetworkAccess.Internet) {
                return;
            }
            RetryTaskList();
        }

        private void RetryTaskList() {
            List<RetryTaskItem> listTasks;
            // The list is swapped out under the lock. Calls that fail again during this sweep land
            // in the new list and wait for the next sweep.
            lock (_lockList) {
                listTasks = _listFailedTasks;
                _listFailedTasks = new List<RetryTaskItem>();
            }

            foreach (RetryTaskItem retryTask in listTasks) {
                ManagerFireAndForget(
                    Task.Run(async () => {
                        try {
                            await retryTask.TaskToComplete();
                            retryTask.LockFinish.Release();
                        } catch (Exception e) {
                            // A non-web error ends the retries at once. A WebException goes back
                            // on the list until NumberOfFailedAttempts reaches MaxRequestAttempts.
                            retryTask.NumberOfFailedAttempts++;
                            if (!(e is WebException) || retryTask.NumberOfFailedAttempts >= MaxRequestAttempts) {
                                retryTask.Exception = e;
                                retryTask.LockFinish.Release();
                            } else {
                                lock (_lockList) {
                                    _listFailedTasks.Add(retryTask);
                                }
                            }
                        }
                    }));
            }
        }

        /// <summary>
        /// Links a parked call to its blocked caller. LockFinish wakes the caller, and an Exception
        /// set before the release tells the caller the call failed.
        /// </summary>
        private class RetryTaskItem {

            public Func<Task> TaskToComplete;
            public SemaphoreSlim LockFinish;
            public Exception Exception;
            public int NumberOfFailedAttempts;
        }

        #endregion

    }
}
