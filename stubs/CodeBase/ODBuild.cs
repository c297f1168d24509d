// Stands in for the maker's CodeBase library (not available): ODBuild, the build the program runs as.
namespace CodeBase {
	public static class ODBuild {
		///<summary>True in a debug build.</summary>
		public static bool IsDebug() {
#if DEBUG
			return true;
#else
			return false;
#endif
		}
	}
}
