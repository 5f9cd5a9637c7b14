/*
 * Xamarin.Essentials permission that asks Android for both image and video media read access, each
 * marked as a runtime permission, so checking or requesting it covers the pair together.
 */
using System.Collections.Generic;
using Android.OS;
using Xamarin.Essentials;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Droid.Services
{
    public class ReadMediaPermission : Xamarin.Essentials.Permissions.BasePlatformPermission, IReadMediaPermission, ICustomPermission
    {
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions
        {
            get
            {
                return new List<(string androidPermission, bool isRuntime)>
                {
                    (global::Android.Manifest.Permission.ReadMediaImages, true),
                    (global::Android.Manifest.Permission.ReadMediaVideo, true)
                }.ToArray();
            }
        }
    }
}
