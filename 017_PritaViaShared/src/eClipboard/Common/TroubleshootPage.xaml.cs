/*
 * Checks whether this device can open TCP connections to push-notification hosts. On iOS it probes
 * the IPv4 addresses of numbered Apple courier hostnames on ports 5223 and 443, and on Android a
 * fixed host list on ports 5228 to 5230 and 443. Each command run cancels the previous one, makes
 * one result row per host and port pair, and starts every connection attempt at once. Each row is
 * updated when its attempt ends, and a 30-second timer cancels the run and clears any rows still
 * running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#pragma warning disable CS0618 // Type or member is obsolete

namespace PritaVia.Shared.eClipboard.Common {

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TroubleshootPage : PageBase {
		public TroubleshootPage() {
			InitializeComponent();
		}
	}

	[XamPage(Base.eFormType.Troubleshoot)]
	public class TroubleshootVm : ViewModelBase {
		/// <summary>
		/// Replaced on every run, so cancelling it stops only the probes of the run that created
		/// it.
		/// </summary>
		private System.Threading.CancellationTokenSource tokenSource = new System.Threading.CancellationTokenSource();

		private List<string> ListFcmEnpoints = new List<string> {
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


		public List<PushNetworkHostResult> ListPushNetworkResults {
			get => GetBindableProperty(() => ListPushNetworkResults, new List<PushNetworkHostResult>());
			set => SetBindableProperty(() => ListPushNetworkResults, value);
		}


		public IAsyncCommand PushNetworkTestCommand {
			get => SetCommandReentranceBlockAsync(() => PushNetworkTestCommand,
				async () => {
					// Stops probes still pending from the previous run before the list is rebuilt.
					tokenSource.Cancel();
					tokenSource = new System.Threading.CancellationTokenSource();
					ListPushNetworkResults = new List<PushNetworkHostResult>();
					//create list of tasks to compare later
					var ListEndpoints = new List<string>();
					var ListPorts = new List<int>();
					switch (Device.RuntimePlatform) {
						case Device.iOS:
							// The host count depends on how many addresses DNS returns for the ten
							// names.
							ListEndpoints = GetEndpoints().ToList();
							ListPorts = new List<int>() { 5223, 443 };
							break;
						case Device.Android:
							ListEndpoints = ListFcmEnpoints;
							ListPorts = new List<int>() { 5228, 5229, 5230, 443 };
							break;
						default:
							Injection.Resolve<IToast>().ShowToastWarning("Not currently supported...");
							return;
					}
					var listTasks = new List<System.Threading.Tasks.Task<bool>>();
					var listRequest = new List<PushNetworkHostResult>();
					foreach (var endpoint in ListEndpoints) {
						foreach (var port in ListPorts) {
							var request = new PushNetworkHostResult() {
								Endpoint = endpoint,
								Port = port,
								IsRunning = true,
							};
							var result = TestTcpHostPort(endpoint, port, tokenSource.Token);
							result.ContinueWith(t => {
								request.IsRunning = false;
								request.DidConnect = t.Result;
							});
							listTasks.Add(result);
							listRequest.Add(request);
						}
					}
					// Captured so the timer cancels this run's source, not a newer one made by a
					// later run.
					var runTokenSource = tokenSource;
					Task.Delay(30000).ContinueWith(T => {
						runTokenSource.Cancel();
						listRequest.Where(r => r.IsRunning).ToList().ForEach(r => r.IsRunning = false);
					});

					// Published before any probe finishes; rows change in place as their
					// continuations run.
					ListPushNetworkResults = listRequest;

				});
		}

		private List<string> GetEndpoints() {
			var listEnpoints = new List<string>();
			for (int i = 1; i <= 10; i++) {
				// For example, i = 1 looks up "1-courier.push.apple.com", and each address
				// returned is added in IPv4 form.
				Dns.GetHostAddresses($"{i}-courier.push.apple.com").ToList().ForEach(ip => {
					listEnpoints.Add(ip.MapToIPv4().ToString());
				});
			}
			return listEnpoints;
		}

		async Task<bool> TestTcpHostPort(string host, int port, System.Threading.CancellationToken cancellationToken) {
			try {
				using (var client = new System.Net.Sockets.TcpClient()) {
					// Closing the client on cancellation makes a pending ConnectAsync throw, which
					// the catch turns into false.
					using (cancellationToken.Register(() => client.Close())) {
						cancellationToken.ThrowIfCancellationRequested();
						await client.ConnectAsync(host, port).ConfigureAwait(false);
						return client.Connected;
					}
				}
			}
			catch (Exception) {
			}
			// Reached on any exception, including cancellation, so a failed probe reports false.
			return false;
		}

	}
}
