/*
 * Presents two SMS toggles whose view model keeps no fields of its own: each property reads and
 * writes straight through to PreferenceXamCache.Inst. Every view instance creates its own view
 * model, but all of them share that stored state.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.ViewModels;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsSettings : ContentViewBase {
		public SmsSettings() {
			InitializeComponent();
			BindingContext = new SmsSettingsVM();
		}
	}

	public class SmsSettingsVM : ViewModelBase {
		public bool DoFilterAutomatedMessages {
			get { return PreferenceXamCache.Inst.DoFilterAutomatedMessages; }
			set {
				PreferenceXamCache.Inst.DoFilterAutomatedMessages = value;
				// The value is stored before raising the change, so bound controls that re-read
				// the getter see the new setting.
				RaisePropertyChanged(() => DoFilterAutomatedMessages);
			}
		}

		public bool DoVibrateOnNewMessage {
			get { return PreferenceXamCache.Inst.DoVibrateOnNewMessage; }
			set {
				PreferenceXamCache.Inst.DoVibrateOnNewMessage = value;
				RaisePropertyChanged(() => DoVibrateOnNewMessage);
			}
		}

		public SmsSettingsVM() {
		}

	} /* SmsSettingsVM */
}
