/*
 * Names the staff settings menu entries whose descriptions become menu item titles.
 */
namespace PritaVia.Shared.eClipboard.Staff
{
	public enum SettingsMenu
	{
		Perio,
		Security,
		SMS,
	}
}
