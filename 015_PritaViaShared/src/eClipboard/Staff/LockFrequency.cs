using System.ComponentModel;

namespace PritaVia.Shared.eClipboard.Staff 
{
	/// <summary>
	/// List of frequencies for the lock screen.
	/// </summary>
	public enum LockFrequency
	{ 
		[Description("Immediately")]
		Immediately = 0,

		[Description("After 1 Minute")]
		OneMinute = 1,

		/// <summary>
		/// ThreeMinutes is 2 and FiveMinutes is 3. The values are positions, not minutes.
		/// </summary>
		[Description("After 3 Minutes")]
		ThreeMinutes = 2,

		[Description("After 5 Minutes")]
		FiveMinutes = 3,
	}
}
