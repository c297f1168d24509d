/*
 * Sets up the shared Xamarin.Forms app. It registers services through Injection, shows a login
 * page backed by one LoginVM, and builds a new view model and page whenever the logout callback
 * fires. Unhandled app-domain exceptions and unobserved task exceptions go to
 * ODExceptionEventHandler, which can show an error page and then sends a bug report built from
 * persisted properties and device info. Incoming app links are parsed into a command and a value
 * and handed to TryRunAppLinkCommand. Lifecycle overrides and a post-resume event keep
 * NavigationManager.Inst.IsInBackground in step with the app's state, with different timing on
 * each platform.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CodeBase;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneRen;
using System.Collections.Generic;

namespace Start.Shared
{
    public partial class App : Application
    {
        /// <summary>
        /// Set in the constructor; the static exception handler reads LoginVMInst through it, so it
        /// depends on the constructor having run.
        /// </summary>
        public static App Instance { get; private set; }

        /// <summary>
        /// Replaced on each logout; app links and bug reports always use whichever instance is
        /// current.
        /// </summary>
        public LoginVM LoginVMInst = null;

        public App(AlvoNorTarget alvoNorTarget)
        {
            Instance = this;

            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(On<Xamarin.Forms.PlatformConfiguration.Android>(), Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);
            // A second handler is attached to the same event further down; this one only breaks
            // into an attached debugger in debug builds.
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler;

            // Done before any code below that resolves services, including the bug report path.
            Injection.Init(new InjectionWebStart(), false);

            InitializeComponent();

            // Logs out the current view model first, then builds a fresh one that carries the
            // error so the new login page can show it.
            LogoutEvents.SetStartLogout(async error =>
            {
                await LoginVMInst.Logout();
                LoginVMInst = new LoginVM(alvoNorTarget);
                LoginVMInst.SetError(error);

                NavigationManager.Inst.MainPage = new LoginPage(LoginVMInst);
            });

            LoginVMInst = new LoginVM(alvoNorTarget)
            {
                UserName = "",
                Password = "",
            };

            NavigationManager.Inst.MainPage = new LoginPage(LoginVMInst);

            UIActions.OnPostResume += OnPostResume;

            ODException.SubmitUnhandledException += ODExceptionEventHandler;

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // These exceptions arrive wrapped in an AggregateException; the inner one is reported
            // when present because it holds the actual message and stack.
            var exceptionToHandleAndSubmit = e.Exception.InnerException ?? e.Exception;
            ODExceptionEventHandler(exceptionToHandleAndSubmit, true);
            // Marks the exception as handled so the runtime does not escalate it further.
            e.SetObserved();
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject is typed as object, so anything that is not an Exception is ignored.
            if (!(e.ExceptionObject is Exception ex)) { return; }

            ODExceptionEventHandler(ex, true);
        }

        public static void ODExceptionEventHandler(Exception ex, bool doNavigateUserToErrorPage)
        {
            // SwallowAnyException keeps a failed report, such as no network or an unresolved
            // service, from throwing again inside the exception handler.
            var bugSubmitTask = new Func<Task>(async () =>
            {
                await ODException.SwallowAnyException(async () =>
                {
                    IWebServiceMainHq webServiceMainHq = Injection.Resolve<IWebServiceMainHq>();

                    var request = new BugSubmissionRequestX
                    {
                        DbVersion = PersistentProperties.EConnectorVersion.ToString(),
                        ExceptionMessageText = ex.Message,
                        ExceptionStackTrace = ex.GetExceptionText(),
                        RegKeyNum = PersistentProperties.RegKeyNum,
                        TimeSignalsLastReceived = default,
                        ClinicNumCur = PersistentProperties.ClinicNumLogin,
                        DeviceId = Injection.Resolve<IDeviceInfo>().GetUniqueIdentifier(),
                        DevicePlatform = Xamarin.Essentials.DeviceInfo.Platform.ToString(),
                        DeviceModel = Xamarin.Essentials.DeviceInfo.Model,
                        DeviceVersion = Xamarin.Essentials.DeviceInfo.VersionString,
                        DeviceManufacturer = Xamarin.Essentials.DeviceInfo.Manufacturer,
                        AppTarget = Instance.LoginVMInst.AppTargetSelectedItem,
                        EConnectorVersion = PersistentProperties.EConnectorVersion.ToString(),
                        MWUserIdentifier = 0,
                        AppVersion = Injection.Resolve<IDeviceInfo>().GetVersion(),
                    };

                    await webServiceMainHq.PritaViaSubmitUnhandledException(request);
                });
            });

            if (doNavigateUserToErrorPage)
            {
                // The page is swapped before the report is sent, so the error page is set even
                // while the send blocks.
                NavigationManager.Inst.MainPage = new ExceptionPage(ex);
            }

            // Runs the submission on the thread pool and blocks the caller until it completes.
            Task.Run(async () =>
            {
                await bugSubmitTask();
            }).GetAwaiter().GetResult();
        }

        private void UnhandledExceptionHandler(object sender, System.UnhandledExceptionEventArgs e)
        {
            if (ODBuild.IsDebug())
            {
                if (Debugger.IsAttached)
                {
                    Exception ex = (Exception)e.ExceptionObject;
                    Debugger.Break();
                }
            }
        }

        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            base.OnAppLinkRequestReceived(uri);

            string command;
            string value;

            switch (uri.Scheme.ToLower())
            {
                case "https":
                    List<string> uriPaths = uri.PathAndQuery
                                .Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                                .ToList();
                    // PathAndQuery is split only on '/', so any query string stays attached to the
                    // last segment; links with other than two non-empty segments are dropped.
                    if (uriPaths.Count != 2 || uriPaths.Any(x => x.IsNullOrEmpty())) { return; }
                    command = uriPaths[0];
                    value = uriPaths[1];
                    break;
                case "eclipboard":
                    if (uri.Authority == null || uri.LocalPath == null) { return; }
                    command = uri.Authority;
                    // Removes every slash, so nested path segments are joined into one value.
                    value = uri.LocalPath.Replace("/", "");
                    break;
                default:
                    return;
            }

            TryRunAppLinkCommand(command, value);
        }

        public bool TryRunAppLinkCommand(string command, string value)
        {
            if (ODBuild.IsDebug())
            {
                Injection.Resolve<IToast>().ShowToastSuccess($"Command: {command}\nValue: {value}", ToastLength.Long);
            }

            // The match ignores case. For checkin the login runs in the background without being
            // awaited, so true means the command was started, not that it succeeded.
            switch (command.ToLower())
            {
                case "checkin":
                    TaskEx.FireAndForget(async () =>
                    {
                        await LoginVMInst.TryByodLogin(value);
                    });
                    return true;
                default:
                    return false;
            }
        }


        // Handle when your app starts.
        protected override void OnStart()
        {
            NavigationManager.Inst.IsInBackground = false;
        }

        // Handle when your app sleeps.
        protected override void OnSleep()
        {
            NavigationManager.Inst.IsInBackground = true;

            // iOS is left out of the background event here.
            if (Device.RuntimePlatform != Device.iOS)
            {
                UIActions.OnEnteringBackground?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Attached in the constructor; it clears the background flag after a resume, which
        /// OnResume skips on Android.
        /// </summary>
        private void OnPostResume(object sender, EventArgs e)
        {
            NavigationManager.Inst.IsInBackground = false;
        }

        // Handle when your app resumes
        protected override void OnResume()
        {
            if (Device.RuntimePlatform != Device.iOS)
            {
                UIActions.OnEnteringForeground?.Invoke(this, new EventArgs());
            }
            // Android clears the flag in OnPostResume instead.
            if (Device.RuntimePlatform != Device.Android)
            {
                NavigationManager.Inst.IsInBackground = false;
            }
        }
    }
}
