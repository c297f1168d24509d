using System;
using System.Threading.Tasks;
using PritaVia;
using PritaVia.Base;

namespace PritaVia.Shared
{
    ///<summary>Defines an interface for multiple methods that are used for validating the calling mobile device.</summary>
    public interface IDeviceValidation : IInjectionWeb
	{
		/// <summary>
		/// Passes both the current and the old unique id, so a device whose id has changed can
		/// still be matched.
		/// </summary>
		Task<RenneRen.ValidationResultX> IsDeviceValid(string deviceName,string uniqueIdCur,string uniqueIdOld,long clinicNum);
		Task<Boolean> ValidateOdLogin();
		Task RegisterDeviceForPush();
		Task UnregisterDeviceForPush();
	}
}
