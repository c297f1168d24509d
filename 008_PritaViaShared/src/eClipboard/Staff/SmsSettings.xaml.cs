/*
 * A Xamarin.Forms view with two SMS toggles bound to a view model that keeps no state of its own
 * and reads and writes straight through to PreferenceXamCache.Inst, raising a change notification
 * after each write so bound controls refresh.
 */
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class SmsSettings : ContentViewBase {
		public SmsSettings () {
			InitializeComponent ();
			BindingContext=new SmsSettingsVM();
		}
	}

	public class SmsSettingsVM : ViewModelBase {
		
		public bool DoFilterAutomatedMessages {
			get{ return PreferenceXamCache.Inst.DoFilterAutomatedMessages; }
			set{ 
				// The value is stored only in PreferenceXamCache.Inst, so a new SmsSettingsVM
				// reads back whatever an earlier one wrote.
				PreferenceXamCache.Inst.DoFilterAutomatedMessages=value;
				RaisePropertyChanged(()=>DoFilterAutomatedMessages); 
			}
		}
		
		public bool DoVibrateOnNewMessage {
			get{ return PreferenceXamCache.Inst.DoVibrateOnNewMessage; }
			set{ 
				PreferenceXamCache.Inst.DoVibrateOnNewMessage=value;
				RaisePropertyChanged(()=>DoVibrateOnNewMessage); 
			}
		}
	}
}
