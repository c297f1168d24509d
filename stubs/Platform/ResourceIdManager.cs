// Stand-in for Xamarin.Android's Android.Runtime.ResourceIdManager, which the generated resource ids of part 023 call.
namespace Android.Runtime {
	///<summary>On a device it brings the ids of the referenced libraries up to date with the app's; here the ids are the app's only.</summary>
	public static class ResourceIdManager {
		public static void UpdateIdValues() {
		}
	}
}
