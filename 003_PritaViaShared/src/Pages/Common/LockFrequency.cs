/*
 * Offers the choices for how soon the app locks, each with display text from DescriptionAttribute.
 */
using System.ComponentModel;

namespace PritaVia.Shared.Pages.Common
{
	public enum LockFrequency
	{
		[Description("Immediately")]
		Immediately,
		[Description("After 1 Minute")]
		OneMinute,
		[Description("After 3 Minutes")]
		ThreeMinutes,
		[Description("After 5 Minutes")]
		FiveMinutes
	}
}
