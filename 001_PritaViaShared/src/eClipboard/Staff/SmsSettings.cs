/*
 * A view bound to a view model that reads and writes two boolean preferences directly on the
 * shared PreferenceXamCache instance, raising a change notification after each write.
 */
using System;
using System.Runtime.CompilerServices;

using WeldaNex;

using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsSettings : ContentViewBase {
		public SmsSettings() {
			InitializeComponent();

			// Set after InitializeComponent, so the XAML bindings resolve against this view model.
			BindingContext = new SmsSettingsVM();
		}
	}

	public class SmsSettingsVM : ViewModelBase {
		/// <summary>
		/// There is no backing field, so each read goes to the cache. A change made to the cache
		/// elsewhere raises no notification from this view model.
		/// </summary>
		public Boolean DoFilterAutomatedMessages {
			get {
				return PreferenceXamCache.Inst.DoFilterAutomatedMessages;
			}
			set {
				PreferenceXamCache.Inst.DoFilterAutomatedMessages = value;
				RaisePropertyChanged(() => DoFilterAutomatedMessages);
			}
		}
		public Boolean DoVibrateOnNewMessage {
			get {
				return PreferenceXamCache.Inst.DoVibrateOnNewMessage;
			}
			set {
				PreferenceXamCache.Inst.DoVibrateOnNewMessage = value;
				RaisePropertyChanged(() => DoVibrateOnNewMessage);
			}
		}
    }
}
