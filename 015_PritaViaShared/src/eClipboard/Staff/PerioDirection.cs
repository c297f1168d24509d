/*
 * Six top or bottom positions, plus None as the zero default.
 */
namespace PritaVia.Shared.eClipboard.Staff {
	public enum PerioDirection {
		None,
		TopLeft,
		TopCenter,
		TopRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}
}
