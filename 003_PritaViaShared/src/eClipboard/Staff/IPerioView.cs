/*
 * Names the perio chart directions, six positions plus None, and the entry actions such as values,
 * flags, navigation, backspace, tooth selection and skipping.
 */
using System.Xml.Serialization;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
	public enum PerioDirection
	{
		None,
		TopLeft,
		TopCenter,
		TopRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}

	public enum PerioActionType
	{
		EntryValue,
		BleedingFlags,
		Next,
		Previous,
		Right,
		Left,
		Backspace,
		SelectTooth,
		SkipFlag
	}
}
