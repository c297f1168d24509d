/*
 * Runs a push-notification reachability test. The command picks hosts and ports for the current
 * platform, starts one TCP connect attempt for each host and port pair, and exposes one
 * PushNetworkHostResult row per attempt. Each row is updated when its attempt completes. A
 * 30-second timer cancels the run's remaining attempts and clears their running flag, and starting
 * a new run cancels the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamPage(41, false)]
    public class TroubleshootVm:ViewModelBase
    {
        /// <summary>
        /// Replaced on every run, and cancelling it stops the previous run's outstanding connection
        /// attempts.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();

        private List<string> ListFcmEnpoints = new List<string>()
        {
            "mtalk.google.com",
            "mtalk4.google.com",
            "mtalk-staging.google.com",
            "mtalk-dev.google.com",
            "alt1-mtalk.google.com",
            "alt2-mtalk.google.com",
            "alt3-mtalk.google.com",
            "alt4-mtalk.google.com",
            "alt5-mtalk.google.com",
            "alt6-mtalk.google.com",
            "alt7-mtalk.google.com",
            "alt8-mtalk.google.com",
            "android.clients.google.com",
            "device-provisioning.googleapis.com"
        };

        public List<PushNetworkHostResult> ListPushNetworkResults
        {
            get => GetBindableProperty(()=>ListPushNetworkResults, new List<PushNetworkHostResult>());
            set => SetBindableProperty(()=>ListPushNetworkResults, value);
        }

        public IAsyncCommand PushNetworkTestCommand => SetCommandReentranceBlockAsync(()=>PushNetworkTestCommand, async () =>
        {
            tokenSource.Cancel();
            tokenSource = new CancellationTokenSource();
            // Captured locally so that this run's timer cancels only this run, even after a later
            // run replaces the field.
            CancellationTokenSource runTokenSource = tokenSource;
            // Clears the displayed list while the probes are set up; the filled list is assigned
            // at the end.
            ListPushNetworkResults = new List<PushNetworkHostResult>();
            List<string> listEndpoints = new List<string>();
            List<int> listPorts = new List<int>();
            switch (Device.RuntimePlatform)
            {
                case "iOS":
                    // iOS probes the resolved IPv4 addresses of the numbered courier hosts on two
                    // ports.
                    listEndpoints = GetEndpoints().ToList();
                    listPorts = new List<int>() { 5223, 443 };
                    break;
                case "Android":
                    listEndpoints = ListFcmEnpoints;
                    // Android probes all 14 hosts on 4 ports, which gives 56 attempts.
                    listPorts = new List<int>() { 5228, 5229, 5230, 443 };
                    break;
                case "UWP":
                default:
                    Injection.Resolve<IToast>().ShowToastWarning("Not currently supported...", ToastLength.Short);
                    return;
            }
            List<Task<bool>> tasks = new List<Task<bool>>();
            List<PushNetworkHostResult> listRequest = new List<PushNetworkHostResult>();
            foreach (string endpoint in listEndpoints)
            {
                foreach (int port in listPorts)
                {
                    PushNetworkHostResult request = new PushNetworkHostResult() { Endpoint = endpoint, Port = port, IsRunning = true };
                    Task<bool> requestTask = TestTcpHostPort(endpoint, port, runTokenSource.Token);
                    // TestTcpHostPort catches connection failures and returns false, so a failed
                    // or cancelled attempt ends as Failed here.
                    requestTask.ContinueWith(t =>
                    {
                        request.IsRunning = false;
                        request.DidConnect = t.Result;
                    });
                    tasks.Add(requestTask);
                    listRequest.Add(request);
                }
            }
            // After 30000 ms, cancelling the token closes any pending clients, and every row still
            // marked as running is cleared so that it reads Failed.
            Task delayTask = Task.Delay(30000).ContinueWith(T =>
            {
                runTokenSource.Cancel();
                listRequest.Where(r => r.IsRunning).ToList().ForEach(r => r.IsRunning = false);
            });
            ListPushNetworkResults = listRequest;
        });

        private List<string> GetEndpoints()
        {
            List<string> listEnpoints = new List<string>();
            // Resolves 1-courier through 10-courier synchronously and maps each address to IPv4
            // text, so duplicates across hosts are kept.
            for (int i = 1; i <= 10; i++)
            {
                IPAddress[] arrayAddresses = Dns.GetHostAddresses(string.Format("{0}-courier.push.apple.com", i));
                arrayAddresses.ToList().ForEach(ip => listEnpoints.Add(ip.MapToIPv4().ToString()));
            }
            return listEnpoints;
        }

        private async Task<bool> TestTcpHostPort(string host, int port, CancellationToken cancellationToken)
        {
            using (TcpClient client = new TcpClient())
            {
                try
                {
                    // Cancellation closes the client, which makes a pending ConnectAsync fail, and
                    // the catch turns that failure into false.
                    using (CancellationTokenRegistration registration = cancellationToken.Register(() => client.Close()))
                    {
                        // Skips the connect entirely when the token is already cancelled.
                        cancellationToken.ThrowIfCancellationRequested();
                        await client.ConnectAsync(host, port).ConfigureAwait(false);
                        return client.Connected;
                    }
                }
                catch (Exception)
                {
                }
            }
            // Reached only after an exception, including one caused by cancellation.
            return false;
        }
    }
}
