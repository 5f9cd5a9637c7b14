/*
 * Contract for a permission that lists key and flag pairs and checks or requests its
 * Xamarin.Essentials PermissionStatus asynchronously.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

#nullable enable

namespace Brarovo.Solrivik.Comun.Services
{
	public interface ICustomPermission
	{
          (string key, bool value)[] RequiredPermissions { get; }
        Task<PermissionStatus> CheckStatusAsync();

        Task<PermissionStatus> RequestAsync();
	}
}
