/*
 * Builds a settings screen whose view model lists two menu entries, Security and SMS, each tagged
 * with a tuple pairing a view type with its view model type.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsView : ContentViewBase {
		public SettingsView () {
			InitializeComponent ();
		}
	}

	public class SettingsVM : ViewModelListBase<MenuItem> {

		public SettingsVM () {
			// The list is created here, so the entries exist as soon as the view model is
			// constructed.
			ListItems = new CustomObservableCollection<MenuItem>();
			// IconSource names an embedded resource in PritaVia.Base, so renaming or moving the
			// image file breaks the icon.
			ListItems.Add(new MenuItem(){Title = SettingsMenu.Security.GetDescription(), IconSource = "PritaVia.Base.Resources.security_96pt.png", Tag = Tuple.Create(typeof(SecuritySettings), typeof(SecuritySettingsVM))});
			// The order of the Add calls sets the order in which the entries appear.
			ListItems.Add(new MenuItem(){Title = SettingsMenu.SMS.GetDescription(), IconSource = "PritaVia.Base.Resources.message_settings_96pt.png", Tag = Tuple.Create(typeof(SmsSettings), typeof(SmsSettingsVM))});
		}
	}

}
