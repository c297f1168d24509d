/*
 * Checks a device against a clinic using its current and previous unique ids and a BYOD flag, sets
 * its name, validates login, and handles push registration.
 */
using PritaVia.Base;
using RenneRen;
using System.Threading.Tasks;

namespace PritaVia.Shared
{
	public interface IDeviceValidation : IInjectionWeb
	{
		Task<ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum, bool isBYOD);
		Task<bool> ValidateOdLogin();
		Task RegisterDeviceForPush();
		Task UnregisterDeviceForPush();
		Task<bool> SetDeviceNameForDevice(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum);
	}
}
