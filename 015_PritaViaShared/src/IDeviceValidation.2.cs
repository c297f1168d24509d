using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared
{
    /// <summary>
    /// Device validation plus push registration and unregistration for this device.
    /// </summary>
    public interface IDeviceValidation:IInjectionWeb
    {
	    /// <summary>
	    /// Both the current and the previous unique ID are sent for the device.
	    /// </summary>
	    Task<ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum, bool isBYOD);
	    Task<bool> ValidateOdLogin();
	    Task RegisterDeviceForPush();
	    Task UnregisterDeviceForPush();
    }
}
