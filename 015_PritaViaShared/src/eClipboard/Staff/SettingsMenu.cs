/*
 * Three settings menu entries: Perio, Security and SMS, in order.
 */
namespace PritaVia.Shared.eClipboard.Staff {
	public enum SettingsMenu {
		Perio,
		Security,
		SMS,
	}
}
