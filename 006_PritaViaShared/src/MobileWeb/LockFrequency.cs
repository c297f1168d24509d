/*
 * App lock delay options, each carrying its display text in a DescriptionAttribute.
 */
using System.ComponentModel;

namespace PritaVia.Shared.MobileWeb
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
		FiveMinutes,
	}
}
