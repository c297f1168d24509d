/*
 * Lists perio input actions; EntryValue, value zero, is the default.
 */
namespace PritaVia.Shared.eClipboard.Staff {
	public enum PerioActionType {
		EntryValue,
		BleedingFlags,
		Next,
		Previous,
		Right,
		Left,
		Backspace,
		SelectTooth,
	}
}
