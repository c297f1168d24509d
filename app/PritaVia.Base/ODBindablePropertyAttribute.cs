using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PritaVia.Base {
	///<summary>Names the properties that are worked out from the marked property: when it changes, PropertyChanged is raised for them too
	///(and for the ones worked out from them).</summary>
	[AttributeUsage(AttributeTargets.Property,AllowMultiple=true)]
	public class ODBindablePropertyAttribute : Attribute {
		private static readonly ConcurrentDictionary<Type,Dictionary<string,string[]>> _dictTypeDependents=new ConcurrentDictionary<Type,Dictionary<string,string[]>>();

		public string[] DependsOn { get; }

		public ODBindablePropertyAttribute(params string[] DependsOn) {
			this.DependsOn=DependsOn ?? new string[0];
		}

		///<summary>Raises the properties of the object worked out from propertyName (none for an empty name, which stands for all).</summary>
		public static void RaiseDependents(object obj,string propertyName,Action<string> raisePropertyChanged) {
			if(string.IsNullOrEmpty(propertyName)) {
				return;
			}
			GetDependents(obj.GetType(),propertyName).ForEach(raisePropertyChanged);
		}

		///<summary>The properties of the type to raise after propertyName, each once, in order (the named ones first, then theirs).</summary>
		public static List<string> GetDependents(Type type,string propertyName) {
			Dictionary<string,string[]> dictDependents=_dictTypeDependents.GetOrAdd(type,x => x.GetRuntimeProperties()
				.GroupBy(y => y.Name)
				.ToDictionary(y => y.Key,y => y.SelectMany(z => z.GetCustomAttributes<ODBindablePropertyAttribute>(true)).SelectMany(z => z.DependsOn).ToArray()));
			List<string> listDependents=new List<string>();
			Queue<string> queue=new Queue<string>();
			queue.Enqueue(propertyName ?? "");
			while(queue.Count>0) {
				if(!dictDependents.TryGetValue(queue.Dequeue(),out string[] arrayNames)) {
					continue;
				}
				foreach(string name in arrayNames) {
					if(name!=propertyName && !listDependents.Contains(name)) {
						listDependents.Add(name);
						queue.Enqueue(name);
					}
				}
			}
			return listDependents;
		}
	}
}
