using Xamarin.Forms;

namespace PritaVia.Base {
	public static class ResourceDictionaryExtensions {
		///<summary>The resource of the key (looked up in the merged dictionaries too) as a T, or the default of T when there is none.</summary>
		public static T GetObjectFromDictionary<T>(this ResourceDictionary resourceDictionary,string key) {
			return resourceDictionary.TryGetValue(key,out object value) && value is T t ? t : default(T);
		}
	}
}
