/*
 * Web-injected wrapper over Xamarin.Essentials permissions that checks or requests a permission
 * type T, returning its PermissionStatus asynchronously.
 */
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;
using System.Threading.Tasks;

namespace PritaVia.Base
{
    public interface IPermissions : IInjectionWeb
    {
        Task<PermissionStatus> CheckStatusAsync<T>() where T : BasePermission, new();
        Task<PermissionStatus> RequestAsync<T>() where T : BasePermission, new();
    }
}
