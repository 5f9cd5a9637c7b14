// Stand-in for the Xamarin.Essentials package (replaces it here): runtime permissions; the phone grants every request.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Granted = 3
    }

    public static class Permissions
    {
        // The phone has no permission dialog: every permission the app asks for is granted.
        public static Task<PermissionStatus> RequestAsync<TPermission>()
            where TPermission : new()
        {
            return Task.FromResult(PermissionStatus.Granted);
        }

        public class Camera
        {
        }
    }
}
