/*
 * Contract for device checks, push registration, user login validation and device naming. Real and
 * demo implementations are resolved through injection.
 */
using PritaVia.Base;
using RenneRen;
using System.Threading.Tasks;

namespace PritaVia.Shared
{
   public interface IDeviceValidation:IInjectionWeb
   {
      Task<ValidationResultX> IsDeviceValid(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum, bool isBYOD);

      Task RegisterDeviceForPush();
      Task UnregisterDeviceForPush();

      Task<bool> ValidateOdLogin();
      Task<bool> SetDeviceNameForDevice(string deviceName, string uniqueIdCur, string uniqueIdOld, long clinicNum);
   }
}
