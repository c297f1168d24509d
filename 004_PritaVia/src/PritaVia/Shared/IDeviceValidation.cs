/*
 * Declares async device checks: validate a device by name, its current and old unique IDs and
 * clinic, check a login, and toggle push registration.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using RenneRen;
using System.Threading.Tasks;

namespace PritaVia.Shared {
	public interface IDeviceValidation : IInjectionWeb {
		Task<ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum);
		Task<bool> ValidateOdLogin();
		Task RegisterDeviceForPush();
		Task UnregisterDeviceForPush();
	}
}
