// Stands in for the maker's CodeBase library (not available): its extension methods on collections, values and
// exceptions. The callers reach them through the namespace PritaVia.Base.
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace PritaVia.Base {
	public static class ExtensionMethods {
		///<summary>True when the sequence is null or has no item; for a string, when it is null or "".</summary>
		public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) {
			return source == null || !source.Any();
		}

		///<summary>True when value equals one of values.</summary>
		public static bool In<T>(this T value, params T[] values) {
			return values != null && values.Contains(value);
		}

		public static bool In<T>(this T value, IEnumerable<T> values) {
			return values != null && values.Contains(value);
		}

		///<summary>A list holding only the item.</summary>
		public static List<T> SingleItemToList<T>(this T item) {
			return new List<T> { item };
		}

		///<summary>The attribute of type T on the enum value's member; null when it has none.</summary>
		public static T GetAttributeOfType<T>(this Enum value) where T : Attribute {
			FieldInfo field = value.GetType().GetField(value.ToString());
			return field?.GetCustomAttributes(typeof(T), false).OfType<T>().FirstOrDefault();
		}

		///<summary>The type, message and stack trace of the exception and of each inner exception, outermost first.</summary>
		public static string GetExceptionText(this Exception ex) {
			StringBuilder text = new StringBuilder();
			for(Exception exCur = ex; exCur != null; exCur = exCur.InnerException) {
				if(exCur != ex) {
					text.AppendLine("Inner exception:");
				}
				text.AppendLine(exCur.GetType().FullName + ": " + exCur.Message);
				if(exCur.StackTrace != null) {
					text.AppendLine(exCur.StackTrace);
				}
			}
			return text.ToString();
		}

		///<summary>True when the two objects hold the same values, all they hold compared through their JSON forms; two nulls
		///are equal.</summary>
		public static bool IsEqual<T>(this T obj, T other) {
			if(obj == null || other == null) {
				return obj == null && other == null;
			}
			return JsonConvert.SerializeObject(obj) == JsonConvert.SerializeObject(other);
		}

		///<summary>Sets on target the value of each public property of obj that can be read and written and of each public field, so that
		///target stands as obj does (the same references, not copies of them).</summary>
		public static void CopyTo<T>(this T obj, T target) where T : class {
			foreach(PropertyInfo prop in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(x => x.CanRead && x.CanWrite && x.GetIndexParameters().Length == 0))
			{
				prop.SetValue(target, prop.GetValue(obj));
			}
			foreach(FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(x => !x.IsInitOnly)) {
				field.SetValue(target, field.GetValue(obj));
			}
		}

		///<summary>A copy of the object and of all it holds, made through its JSON form (which names the type of a value held as its base type, such as
		///a sheet's fields, so the copy holds the same types); null stays null.</summary>
		public static T GetDeepCopy<T>(this T obj) {
			if(obj == null) {
				return default(T);
			}
			var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
			return (T)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(obj, settings), obj.GetType(), settings);
		}
	}
}
