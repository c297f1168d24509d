using System.Linq;

namespace PritaVia.Shared {
	public static class ToothL {
		public static bool IsToothMandible(int toothNum) {
			//1  2  3  4  5  6  7  8  9  10 11 12 13 14 15 16
			//32 31 30 29 28 27 26 25 24 23 22 21 20 19 18 17
			//Upper jaw is less than or equal to 16, while lower is greater than 16.
			return toothNum > 16;
		}

		public static bool IsValidToothNum(int toothNum) {
			//Valid numbers are from 1 to 32, inclusive.
			return toothNum >= 1 && toothNum <= 32;
		}
	}
}
