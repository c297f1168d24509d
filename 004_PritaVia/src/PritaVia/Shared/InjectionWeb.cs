/*
 * Registers either the demo or the real implementations of device validation and check-in start in
 * the given TinyIoC container, chosen by the useDemoServices flag.
 */
using PritaVia.Base.Checkin;
using PritaVia.Base.Injection;
using TinyIoC;
using xCodeBase;
using WeldaNex;

namespace PritaVia.Shared
{
	public class InjectionWeb : InjectionRegistrationWebAbs
	{

        public override void Register(bool useDemoServices, TinyIoCContainer container)
		{
			if (useDemoServices)
			{
				container.Register<IDeviceValidation, DeviceValidationDemo>();
				container.Register<Checkin.ICheckinStart, Checkin.CheckinStartDemo>();
			}
			else
			{
				container.Register<IDeviceValidation, DeviceValidation>();
				container.Register<Checkin.ICheckinStart, Checkin.CheckinStart>();
			}
		}
	}
}
