/*
 * Presents two SMS toggles whose values live in the shared PreferenceXamCache instance rather than
 * in the view model; the view binds to a fresh SmsSettingsVM, whose setters write the cache and
 * then raise change notification.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SmsSettings : ContentViewBase {

    public SmsSettings() {
      InitializeComponent();
			this.BindingContext = new SmsSettingsVM();
		}

  } //SmsSettings

  public class SmsSettingsVM : ViewModelBase {
    public bool DoFilterAutomatedMessages{
			get{
				return PreferenceXamCache.Inst.DoFilterAutomatedMessages;
			}
			set{
				PreferenceXamCache.Inst.DoFilterAutomatedMessages = value;
				// Raised after the cache write, so a bound control that rereads the getter sees
				// the new value.
				RaisePropertyChanged(() => DoFilterAutomatedMessages);
			}
		}
		public bool DoVibrateOnNewMessage{
			get{
				return PreferenceXamCache.Inst.DoVibrateOnNewMessage;
			}
			set{
				PreferenceXamCache.Inst.DoVibrateOnNewMessage = value;
				RaisePropertyChanged(() => DoVibrateOnNewMessage);
			}
		}
  } //SmsSettingsVM
}// PritaVia.Shared.eClipboard.Staff
