// Stand-in for the device platform (the host): filled with the start issue.
namespace Platform {
	public static class PlatformInfo {
		public const string RuntimePlatform="Android";
	}
}
