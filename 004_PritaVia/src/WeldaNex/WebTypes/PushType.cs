/*
 * Push kinds with implicit values zero through six, as the trailing comments record; inserting a
 * member shifts every later value.
 */
namespace WeldaNex.WebTypes {
	public enum PushType {
		None,										//=0
		CI_CheckinPatient,			//=1
		CI_AddSheet,						//=2
		CI_RemoveSheet,					//=3
		CI_GoToCheckin,					//=4
		CI_NewEClipboardPrefs,	//=5
		CI_IsAllowedChanged,		//=6
	}
}
