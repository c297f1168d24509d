using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TinyIoC {
	///<summary>The container that the registrations fill (InjectionWeb, InjectionWebStart) and Injection resolves from. A type registered
	///against an interface is made once, on its first resolve, and that one instance is handed out after (a singleton). Registering an
	///interface again replaces the earlier registration, so a second Register call swaps the demo and the real services.</summary>
	public class TinyIoCContainer {
		private readonly object _lock=new object();
		///<summary>Interface to the type that implements it.</summary>
		private readonly Dictionary<Type,Type> _dictTypes=new Dictionary<Type,Type>();
		///<summary>Interface to the instance made for it (or handed in).</summary>
		private readonly Dictionary<Type,object> _dictInstances=new Dictionary<Type,object>();

		///<summary>Registers TImplementation for TRegister, replacing any earlier registration of TRegister.</summary>
		public void Register<TRegister,TImplementation>() where TRegister : class where TImplementation : class,TRegister {
			lock(_lock) {
				_dictTypes[typeof(TRegister)]=typeof(TImplementation);
				_dictInstances.Remove(typeof(TRegister));
			}
		}

		///<summary>Registers the given instance for TRegister, replacing any earlier registration of TRegister.</summary>
		public void Register<TRegister>(TRegister instance) where TRegister : class {
			lock(_lock) {
				_dictTypes[typeof(TRegister)]=instance.GetType();
				_dictInstances[typeof(TRegister)]=instance;
			}
		}

		public bool CanResolve<TResolve>() where TResolve : class {
			lock(_lock) {
				return _dictTypes.ContainsKey(typeof(TResolve));
			}
		}

		public bool Unregister<TRegister>() where TRegister : class {
			lock(_lock) {
				_dictInstances.Remove(typeof(TRegister));
				return _dictTypes.Remove(typeof(TRegister));
			}
		}

		///<summary>Returns the instance registered for TResolve, making it on the first call. Throws TinyIoCResolutionException when TResolve is
		///not registered.</summary>
		public TResolve Resolve<TResolve>() where TResolve : class {
			return (TResolve)Resolve(typeof(TResolve));
		}

		private object Resolve(Type type) {
			Type typeImpl;
			lock(_lock) {
				if(_dictInstances.TryGetValue(type,out object instance)) {
					return instance;
				}
				if(!_dictTypes.TryGetValue(type,out typeImpl)) {
					throw new TinyIoCResolutionException(type);
				}
			}
			//Made outside the lock: a constructor may resolve other services.
			object made=Construct(typeImpl);
			lock(_lock) {
				if(_dictTypes.TryGetValue(type,out Type typeNow) && typeNow==typeImpl) {
					if(_dictInstances.TryGetValue(type,out object other)) {
						return other;//Another thread made it first.
					}
					_dictInstances[type]=made;
				}
			}
			return made;
		}

		///<summary>Uses the constructor with the most parameters that are all registered, the parameterless one at the least.</summary>
		private object Construct(Type typeImpl) {
			ConstructorInfo[] arrayCtors=typeImpl.GetConstructors().OrderByDescending(x => x.GetParameters().Length).ToArray();
			foreach(ConstructorInfo ctor in arrayCtors) {
				ParameterInfo[] arrayParams=ctor.GetParameters();
				bool canResolveAll;
				lock(_lock) {
					canResolveAll=arrayParams.All(x => _dictTypes.ContainsKey(x.ParameterType));
				}
				if(canResolveAll) {
					return ctor.Invoke(arrayParams.Select(x => Resolve(x.ParameterType)).ToArray());
				}
			}
			throw new TinyIoCResolutionException(typeImpl);
		}
	}

	public class TinyIoCResolutionException : Exception {
		public TinyIoCResolutionException(Type type) : base("Unable to resolve type: "+type.FullName) {
		}
	}
}
