/*
 * Backs a settings view with a view model whose two switches read and write straight through to
 * the shared PreferenceXamCache.Inst, so no value is held in the view model itself and each change
 * raises a property notification for bound controls.
 */
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsSettings : PritaVia.Base.ContentViewBase {


		public SmsSettings() {
			InitializeComponent();
			// Each view instance creates its own view model, but all of them share the same
			// preference store.
			BindingContext = new SmsSettingsVM();
		}
		
		
	}

	//xxxxxxxxxxxxxxxxxxxxxxxxxxxx SmsSettingsVM xxxxxxxxxxxxxxxxxxxxxxxxxxxx
	public class SmsSettingsVM : PritaVia.Base.ViewModelBase {
		

		public bool DoFilterAutomatedMessages {
			get {	return PreferenceXamCache.Inst.DoFilterAutomatedMessages;}
			// The value is stored before the notification is raised, so listeners that re-read the
			// getter see the new setting; there is no equality check, so even an unchanged value
			// raises the notification.
			set {	PreferenceXamCache.Inst.DoFilterAutomatedMessages = value;
				RaisePropertyChanged(() => DoFilterAutomatedMessages);}
		}

		public bool DoVibrateOnNewMessage {
			get {	return PreferenceXamCache.Inst.DoVibrateOnNewMessage;}
			set {	PreferenceXamCache.Inst.DoVibrateOnNewMessage = value;
				RaisePropertyChanged(() => DoVibrateOnNewMessage);}
		}


		//constructor=================================================================
		public SmsSettingsVM() {
		}

	}//SmsSettingsVM
}
