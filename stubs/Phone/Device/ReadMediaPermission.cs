// Stand-in for the Android head's Services/ReadMediaPermission.cs: the runtime permission to read the phone's images
// and videos (READ_MEDIA_IMAGES, READ_MEDIA_VIDEO). The phone grants every permission the app asks for.
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Essentials;

namespace Solrivik.Phone.Droid
{
    public class ReadMediaPermission : IReadMediaPermission
    {
        public (string key, bool value)[] RequiredPermissions => new[]
        {
            ("android.permission.READ_MEDIA_IMAGES", true),
            ("android.permission.READ_MEDIA_VIDEO", true)
        };

        public Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

        public Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
    }
}
