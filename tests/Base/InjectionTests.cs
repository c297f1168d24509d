/*
 * Checks the static Injection container in two ways. Init with a registration picks the demo or
 * the real services by its flag, and a later Init replaces them. Cache and view model
 * registrations resolve the most recent entry until it is removed. Injection is static, so each
 * test's registrations stay in place for tests that run after it.
 */
using PritaVia.Base;
using TinyIoC;
using Xunit;

namespace Tests.Base {
	public class InjectionTests {
		public interface IGreeting : IInjectionWeb {
			string Greet();
		}
		public class Greeting : IGreeting {
			public string Greet() => "office";
		}
		public class GreetingDemo : DemoAbs, IGreeting {
			public string Greet() => "demo";
		}
		/// <summary>
		/// Register receives the flag passed to Init, so one registration class serves both modes.
		/// </summary>
		private class Registration : Injection.InjectionRegistrationWebAbs {
			public override void Register(bool useDemoServices,TinyIoCContainer container) {
				if(useDemoServices) {
					container.Register<IGreeting,GreetingDemo>();
				}
				else {
					container.Register<IGreeting,Greeting>();
				}
			}
		}

		[Fact]
		public void Init_RegistersTheDemoOrTheRealServices_AndALaterInitSwitches() {
			Injection.Init(new Registration(),true);
			Assert.True(Injection.UseDemoServices);
			Assert.Equal("demo",Injection.Resolve<IGreeting>().Greet());
			// TinyIoC's Register of an interface to a class defaults to a single instance, so two
			// resolves give the same object.
			Assert.Same(Injection.Resolve<IGreeting>(),Injection.Resolve<IGreeting>());
			Injection.Init(new Registration(),false);
			Assert.False(Injection.UseDemoServices);
			Assert.Equal("office",Injection.Resolve<IGreeting>().Greet());
		}

		private class CacheA { }

		[Fact]
		public void CachesAndViewModels_ResolveTheLastRegistered_UntilUnregisteredOrCleared() {
			CacheA cacheOld=new CacheA();
			CacheA cacheNew=new CacheA();
			Injection.RegisterCaches(cacheOld);
			Injection.RegisterCaches(new object[] { new[] { cacheNew } });//a list of caches registers each
			Assert.Same(cacheNew,Injection.ResolveCache<CacheA>());
			Injection.UnregisterCaches(new[] { cacheNew });
			//None registered: an empty one, which no manager fills.
			Assert.NotSame(cacheNew,Assert.IsType<CacheA>(Injection.ResolveCache<CacheA>()));
			LoadingVM vmFirst=new LoadingVM();
			LoadingVM vmTop=new LoadingVM();
			Injection.RegisterVM<ViewModelBase>(vmFirst);
			Injection.RegisterVM<ViewModelBase>(vmTop);
			// The view models are registered as ViewModelBase, yet ResolveVM<LoadingVM> finds
			// them, and the later of the two registrations wins.
			Assert.Same(vmTop,Injection.ResolveVM<LoadingVM>());
			Injection.UnregisterVM<ViewModelBase>(vmTop);
			Assert.Same(vmFirst,Injection.ResolveVM<LoadingVM>());
			Injection.ClearVMs();
			Assert.Null(Injection.ResolveVM<LoadingVM>());
		}
	}
}
