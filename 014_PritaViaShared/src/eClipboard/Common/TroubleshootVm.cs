/*
 * Checks whether the device can open TCP connections to push-notification hosts, choosing the
 * hosts and ports by platform. The command cancels any earlier run and creates one result record
 * for each host and port pair. It starts a connection attempt for each record and publishes the
 * list at once. Each attempt's continuation later switches its record from running to its outcome.
 * A 30-second timer cancels the run's token, which closes pending sockets, and clears the running
 * flag on any record still pending.
 */
using System;
using Xamarin.Forms;
using PritaVia.Base;
using Rg.Plugins.Popup.Services;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net.Sockets;
using Xamarin.Essentials;
using System.Threading;
using System.Net;

namespace PritaVia.Shared.eClipboard.Common{
	public class TroubleshootVm : ViewModelBase{

		/// <summary>
		/// This source is shared across runs and replaced on each execution, so cancelling it stops
		/// the attempts of the previous run.
		/// </summary>
		private CancellationTokenSource tokenSource = new CancellationTokenSource();

		public List<PushNetworkHostResult> ListPushNetworkResults{
			get => GetBindableProperty(() => ListPushNetworkResults, new List<PushNetworkHostResult>());
			set => SetBindableProperty(() => ListPushNetworkResults, value);
		}
		/// <summary>
		/// On Android these are used as hostnames, and each one is paired with every Android port.
		/// </summary>
		private List<string> ListFcmEnpoints = new List<string>(){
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

		public IAsyncCommand PushNetworkTestCommand => SetCommandReentranceBlockAsync(() => PushNetworkTestCommand, async () => {
				// Cancelling the old source first stops a previous run. runTokenSource keeps this
				// run's source, so its timer cancels only this run even after a later run replaces
				// tokenSource.
				tokenSource.Cancel();
				tokenSource = new CancellationTokenSource();
				var runTokenSource = tokenSource;

				ListPushNetworkResults = new List<PushNetworkHostResult>();
				var listEnpoints = new List<string>();
				var listPorts = new List<int>();
				switch(Device.RuntimePlatform){
					case "iOS":
						// On iOS the endpoints are resolved IP address strings, fetched here with
						// blocking DNS lookups.
						listEnpoints = GetEndpoints().ToList();
						listPorts = new List<int>(){5223,443};
						break;
					case "Android":
						listEnpoints = ListFcmEnpoints;
						listPorts = new List<int>(){5228, 5229,5230,443};
						break;
					case "UWP":
					default:
						// Unsupported platforms return before any test runs, leaving the result
						// list empty.
						Injection.Resolve<IToast>().ShowToastWarning("Not currently supported...", ToastLength.Short);
						return;

				}
				var listTasks = new List<Task<bool>>();

				var listRequest = new List<PushNetworkHostResult>();
				// On Android, 14 hosts × 4 ports gives 56 records and 56 attempts.
				foreach(var e in listEnpoints){
					foreach(var port in listPorts){
						var request = new PushNetworkHostResult(){
							Endpoint = e,
							Port = port,
							IsRunning = true
						};
						var t = TestTcpHostPort(
							host:e,
							port:port,
							cancellationToken:tokenSource.Token
						);
						// This updates the record after it has already been published. task.Result
						// does not throw, because TestTcpHostPort catches every exception.
						t.ContinueWith((task)=>{
							request.IsRunning = false;
							request.DidConnect = task.Result;
						});
						listTasks.Add(t);
						listRequest.Add(request);
					}
				}
				//kill the request after so long 
				Task.Delay(TimeSpan.FromSeconds(30)).ContinueWith((T)=>{
					runTokenSource.Cancel();
					// Records still running after 30 s are marked finished, and their DidConnect
					// keeps its default value.
					listRequest.Where(r=>r.IsRunning).ToList().ForEach(r=>{
						r.IsRunning = false;
					});
				});
				// The list is published while the attempts are still in flight.
				ListPushNetworkResults = listRequest;
		});

		/// <summary>
		/// Resolves 1-courier to 10-courier under push.apple.com and maps each address to IPv4
		/// text. A host with several addresses adds several entries.
		/// </summary>
		private List<string> GetEndpoints(){
			var listEnpoints = new List<string>();
			for(var i = 1 ; i<=10; i++){
				Dns.GetHostAddresses($"{i}-courier.push.apple.com").ToList().ForEach((ip)=>{
					listEnpoints.Add(ip.MapToIPv4().ToString());
				});
			}
			return listEnpoints;
		}


		private async Task<bool> TestTcpHostPort(
			string host, 
			int port,
			CancellationToken cancellationToken
		){
			using (var client = new TcpClient()) {
				try{
					// The registration closes the socket on cancellation, which makes a pending
					// ConnectAsync fail. Disposing the registration on exit unhooks it.
					using(cancellationToken.Register(()=>{
						client.Close();
					})) {
						// If the token is already cancelled, the connect is skipped.
						cancellationToken.ThrowIfCancellationRequested();
						await client.ConnectAsync(host, port)
										.ConfigureAwait(continueOnCapturedContext:false);
						return client.Connected;
					}
				}catch(Exception ex){
				}
				
				// This return is reached on any failure, including cancellation, refused
				// connections and name-resolution errors.
				return false;
			}
			 
		}
	}
}
