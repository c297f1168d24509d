/*
 * Names the four tab pages: Appointments, Messages, Patients and Menu.
 */
namespace PritaVia.Shared.MobileWeb
{
	public enum TabPageTitles
	{
		Appointments,
		Messages,
		Patients,
		Menu
	}
}
