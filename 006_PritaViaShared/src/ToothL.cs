/*
 * Checks tooth numbers: 1 to 32 is valid, and above 16 counts as mandible.
 */
namespace PritaVia.Shared
{
	public static class ToothL
	{
		public static bool IsToothMandible(int toothNum)
		{
			return toothNum > 16;
		}
		public static bool IsValidToothNum(int toothNum)
		{
			return toothNum >= 1 && toothNum <= 32;
		}
	}
}
