namespace PritaVia.Shared {
	public static class ToothL {
		/// <summary>
		/// 1-16 is Maxillary, 17-32 is Mandibular (which means jaw or lower jaw).
		/// </summary>
		public static bool IsToothMandible(int toothNum) => toothNum > 16;

		public static bool IsValidToothNum(int toothNum) => toothNum>=1 && toothNum<=32;
	}
}
