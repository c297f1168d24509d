/*
 * Checks whether the device can reach push-notification servers over TCP. The command picks hosts
 * and ports by platform and starts one connect attempt for each host and port pair. It publishes
 * one result row per pair, and each row moves from running to connected or failed as its attempt
 * ends. A shared token source cancels the previous run when the command starts again. A 30-second
 * timer cancels the current run and stops any rows still marked running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Base.Extensions;
using PritaVia.Base.Models;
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

	[XamPage(PageName.Troubleshoot, false)]
	public class TroubleshootVm : ViewModelBase
	{
		public List<PushNetworkHostResult> ListPushNetworkResults
		{
			get => GetBindableProperty(() => ListPushNetworkResults, new List<PushNetworkHostResult>());
			set => SetBindableProperty(() => ListPushNetworkResults, value);
		}

		public IAsyncCommand PushNetworkTestCommand
		{
			get => SetCommandReentranceBlockAsync(() => PushNetworkTestCommand, async () =>
			{
				// Cancelling the old source closes sockets still connecting from an earlier run
				// before this run gets a fresh source.
				tokenSource.Cancel();
				tokenSource = new CancellationTokenSource();
				ListPushNetworkResults = new List<PushNetworkHostResult>();
				var endPoints = new List<string>();
				var listPorts = new List<int>();
				switch (Device.RuntimePlatform)
				{
					case Device.iOS:
						//https://developer.apple.com/library/content/technotes/tn2265/_index.html#//apple_ref/doc/uid/DTS40010376-CH1-SUBSECTION8
						endPoints = GetEndpoints().ToList();
						listPorts = new List<int> { 5223, 443 };
						break;
					case Device.Android:
						endPoints = ListFcmEnpoints;
						listPorts = new List<int> { 5228, 5229, 5230, 443 };
						break;
					default:
						// Other platforms start no attempts and keep the empty list set above.
						Injection.Resolve<IToast>().ShowToastWarning("Not currently supported...");
						return;
				}

				var listTasks = new List<Task<bool>>();
				var listRequest = new List<PushNetworkHostResult>();
				foreach (var endpoint in endPoints)
				{
					foreach (var port in listPorts)
					{
						var request = new PushNetworkHostResult
						{
							Endpoint = endpoint,
							Port = port,
							IsRunning = true
						};
						var task = TestTcpHostPort(endpoint, port, tokenSource.Token);
						// The row is updated from a continuation; Result does not throw, because
						// TestTcpHostPort catches its own exceptions and returns false.
						task.ContinueWith(t =>
						{
							request.IsRunning = false;
							request.DidConnect = t.Result;
						});
						listTasks.Add(task);
						listRequest.Add(request);
					}
				}

				// Captured so the timer cancels only this run's source, not one a later tap has
				// put in the field.
				var runTokenSource = tokenSource;
				_ = Task.Delay(30000).ContinueWith(T =>
				{
					runTokenSource.Cancel();
					// Rows still running after 30 seconds are stopped with DidConnect left at its
					// default.
					listRequest.Where(r => r.IsRunning).ToList().ForEach(r => r.IsRunning = false);
				});

				// Published while the attempts are still running; the command returns without
				// awaiting them.
				ListPushNetworkResults = listRequest;
			});
		}

		CancellationTokenSource tokenSource = new CancellationTokenSource();
		List<string> ListFcmEnpoints = new List<string>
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

		List<string> GetEndpoints()
		{
			var listEnpoints = new List<string>();
			// Each of the 10 names may resolve to several addresses or fail; failed names add
			// nothing.
			for (var i = 1; i <= 10; i++)
			{
				try
				{
					Dns.GetHostAddresses($"{i}-courier.push.apple.com").ToList().ForEach(ip => listEnpoints.Add(ip.MapToIPv4().ToString()));
				}
				catch (SocketException)
				{
					// name did not resolve; skip it
				}
			}
			return listEnpoints;
		}

		/// https://github.com/aspnet/AspNetKatana/blob/af0c245e3b2e503217858a7055957765bd95d89b/src/Microsoft.Owin.Host.HttpListener/RequestProcessing/HttpListener.cs#L491
		private async Task<bool> TestTcpHostPort(string host, int port, CancellationToken cancellationToken)
		{
			using (var client = new TcpClient())
			{
				try
				{
					// Closing the client on cancellation makes a pending ConnectAsync fail, and
					// the catch turns that into false.
					using (cancellationToken.Register(() => client.Close()))
					{
						cancellationToken.ThrowIfCancellationRequested();
						await client.ConnectAsync(host, port).ConfigureAwait(false);
						return client.Connected;
					}
				}
				catch (Exception)
				{
					//failed
				}
			}
			return false;
		}
	}
}
