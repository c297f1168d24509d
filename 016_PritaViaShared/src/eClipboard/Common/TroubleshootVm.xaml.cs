/*
 * Checks whether the device can reach push-notification servers. On iOS it resolves the numbered
 * Apple courier gateway names to IPv4 addresses, and on Android it uses a fixed list of FCM hosts.
 * It then opens a TCP connection to every host and port pair at once. Each pair has a
 * PushNetworkHostResult that starts as running and is updated when its connection task ends.
 * Starting a new run cancels the previous run through the shared token source, and a 30-second
 * timer ends each run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using WeldaNex;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TroubleshootPage : PageBase
    {
        public TroubleshootPage()
        {
            InitializeComponent();
        }
    }

    [XamPage(41, false)]
    public class TroubleshootVm : ViewModelBase
    {
        public List<PushNetworkHostResult> ListPushNetworkResults
        {
            get => GetBindableProperty<List<PushNetworkHostResult>>(() => ListPushNetworkResults, new List<PushNetworkHostResult>());
            set => SetBindableProperty(() => ListPushNetworkResults, value);
        }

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

        public IAsyncCommand PushNetworkTestCommand => SetCommandReentranceBlockAsync(() => PushNetworkTestCommand, async () =>
        {
            // Cancelling the old source closes the sockets of any earlier run. runTokenSource
            // keeps this run's source, so the timer below cancels only this run even if
            // tokenSource is later replaced.
            tokenSource.Cancel();
            tokenSource = new CancellationTokenSource();
            var runTokenSource = tokenSource;
            ListPushNetworkResults = new List<PushNetworkHostResult>();
            var listEndpoints = new List<string>();
            var listPorts = new List<int>();
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    listEndpoints = await Task.Run(() => GetEndpoints());
                    listPorts = new List<int>() { 5223, 443 };
                    break;
                case Device.Android:
                    listEndpoints = ListFcmEnpoints;
                    listPorts = new List<int>() { 5228, 5229, 5230, 443 };
                    break;
                case Device.UWP:
                default://UWP currently doesn't use push notifications
                    Injection.Resolve<IToast>().ShowToastWarning("Not currently supported...", ToastLength.Short);
                    return;
            }
            var listTasks = new List<Task<bool>>();
            var listRequest = new List<PushNetworkHostResult>();
            foreach (var endpoint in listEndpoints)
            {
                foreach (var port in listPorts)
                {
                    var request = new PushNetworkHostResult() { Endpoint = endpoint, Port = port, IsRunning = true };
                    var task = TestTcpHostPort(endpoint, port, tokenSource.Token);
                    // Reading t.Result does not throw here, because TestTcpHostPort catches every
                    // exception and returns false instead.
                    task.ContinueWith(t =>
                    {
                        request.IsRunning = false;
                        request.DidConnect = t.Result;
                    });
                    listTasks.Add(task);
                    listRequest.Add(request);
                }
            }
            // This is not awaited, so the command returns at once. After 30 seconds any pair still
            // connecting is cancelled and marked not running. On Android that covers 14 hosts × 4
            // ports = 56 pairs.
            Task.Delay(30000).ContinueWith(T =>
            {
                runTokenSource.Cancel();
                listRequest.Where(r => r.IsRunning).ToList().ForEach(r => r.IsRunning = false);
            });
            // The list is published once all requests exist. The continuations above then update
            // these same objects as their connections finish.
            ListPushNetworkResults = listRequest;
        });

        private List<string> GetEndpoints()
        {
            var listEnpoints = new List<string>();
            //By default we register for 10 gateways, so generate all possible gateway urls.
            for (int i = 1; i <= 10; i++)
            {
                try
                {
                    // This queries names 1-courier through 10-courier. A name may resolve to
                    // several addresses, and each one is added as an IPv4 string.
                    Dns.GetHostAddresses($"{i}-courier.push.apple.com").ToList().ForEach(ip => listEnpoints.Add(ip.MapToIPv4().ToString()));
                }
                catch (SocketException) { }
            }
            return listEnpoints;
        }

        private async Task<bool> TestTcpHostPort(string host, int port, CancellationToken cancellationToken)
        {
            // Returns true only when the connection succeeds. Refusal, DNS failure, timeout and
            // cancellation all end in false.
            using (TcpClient client = new TcpClient())
            {
                try
                {
                    // On cancellation the registration closes the client, which makes a pending
                    // ConnectAsync fail. The catch below turns that failure into false.
                    using (cancellationToken.Register(() => client.Close()))
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        await client.ConnectAsync(host, port).ConfigureAwait(false);

                        return client.Connected;
                    }
                }
                catch (Exception) { }
            }

            return false;
        }
    }
}
