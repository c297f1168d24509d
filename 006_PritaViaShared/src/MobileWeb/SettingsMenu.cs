/*
 * Names the three settings menu sections: Perio, Security and SMS.
 */
using PritaVia.Base;

namespace PritaVia.Shared.MobileWeb
{
	public enum SettingsMenu
	{
		Perio,
		Security,
		SMS
	}
}
