/*
 * Builds the settings menu as a list view model holding two items, security and SMS. Each item
 * carries a title, an embedded icon resource path, and a tag that pairs a settings type with its
 * view-model type.
 */
using System;
using PritaVia.Base;
using RenneRen.Extensions;
using SecuritySettingsVM = PritaVia.Shared.eClipboard.Staff.SecuritySettingsVM;
using SmsSettings = PritaVia.Shared.eClipboard.Staff.SmsSettings;
using SmsSettingsVM = PritaVia.Shared.eClipboard.Staff.SmsSettingsVM;

namespace PritaVia.Shared.MobileWeb {
	public class SettingsVM : PritaVia.Base.ViewModelListBase<MenuItem> {
		public SettingsVM() : base() {
			ListItems = new CustomObservableCollection<MenuItem>() {
				new MenuItem() {
					// Titles are taken from the SettingsMenu enum descriptions, not literal
					// strings.
					Title = SettingsMenu.Security.GetDescription(),
					IconSource = "PritaVia.Base.Resources.security_96pt.png",
					Tag = Tuple.Create(typeof(SecuritySettings), typeof(SecuritySettingsVM))
				},
				new MenuItem() {
					Title = SettingsMenu.SMS.GetDescription(),
					IconSource = "PritaVia.Base.Resources.message_settings_96pt.png",
					Tag = Tuple.Create(typeof(SmsSettings), typeof(SmsSettingsVM))
				}
			};
		}
	}
}
