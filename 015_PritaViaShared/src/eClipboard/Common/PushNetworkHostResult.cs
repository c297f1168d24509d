/*
 * Models one endpoint-and-port connection check for data binding, where two stored flags drive the
 * derived Status text and FontColor.
 */
using PritaVia.Base;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Common {
	public class PushNetworkHostResult:ExtendedBindableObject {

		public string Endpoint { get; set; }

		public int Port { get; set; }

		[ODBindableProperty(nameof(FontColor),nameof(Status))]
		public bool DidConnect {
			get { return GetBindableProperty(() => DidConnect,false); }
			set { SetBindableProperty(() => DidConnect, value); }
		}

		public string Status {
			get {
				// IsRunning wins over DidConnect, so a check still in progress reads "Running..."
				// even when DidConnect is already true.
				if (IsRunning) {
					return "Running...";
				}
				return DidConnect ? "Success" : "Failed";
			}
		}

		[ODBindableProperty(nameof(FontColor),nameof(Status))]
		public bool IsRunning {
			get { return GetBindableProperty(() => IsRunning, false); }
			set { SetBindableProperty(() => IsRunning, value); }
		}

		public Color FontColor {
			get {
				// FontColor looks only at DidConnect, so a running check that hasn't connected yet
				// shows red.
				return DidConnect ? Color.Black : Color.Red; 
			}
		}
	}
}
