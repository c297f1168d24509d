using System;
using PritaVia.Base;
using static PritaVia.Base.Injection;
using TinyIoC;

namespace Start.Shared {
	///<summary>Web Service binding.  Used to register app specific services for this assembly.</summary>
	public class InjectionWebStart : InjectionRegistrationWebAbs {
		///<summary>Registers possible web service injectable interfaces.</summary>
		public override void Register(Boolean useDemoServices, TinyIoCContainer container) {
			// Each interface gets exactly one implementation per call, so demo and live services
			// are never mixed; demo mode swaps both the HQ service and push together.
			if (useDemoServices) {
				container.Register<IWebServiceMainHq, WebServiceMainHQDemo>();
				container.Register<IPushRegistration, PushRegistrationDemo>();
			}
			else {
				container.Register<IWebServiceMainHq, WebServiceMainHQ>();
				container.Register<IPushRegistration, PushRegistration>();
			}
		}
	}
}
