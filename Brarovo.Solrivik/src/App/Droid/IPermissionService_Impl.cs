/*
 * Checks and requests Android runtime permissions through the shared MainActivity instance. Both
 * methods catch any exception and log it instead of passing it to the caller.
 */
using System;
using Android.Content;
using Android.Content.PM;
using AndroidX.Core.App;
using AndroidX.Core.Content;

namespace Brarovo.Solrivik.App.Droid
{
    public class IPermissionService_Impl : IPermissionService
    {
        public void GetPermission(string permission)
        {
            try
            {
                // A request is made only when the permission is not already granted; Android
                // delivers the user's answer later to the activity's permission result callback,
                // so this method returns before that answer exists.
                if (ContextCompat.CheckSelfPermission(MainActivity.Instance.ApplicationContext, permission) != Permission.Granted)
                {
                    var activity = MainActivity.Instance;
                    ActivityCompat.RequestPermissions(activity, new String[] { permission }, 11001);
                }
            }
            catch (Exception ex)
            {
                Log.Exception("IPermissionService_Impl.GetPermission", ex);
            }

        }

        public bool CheckPermission(string permission)
        {
            try
            {
                return ContextCompat.CheckSelfPermission(MainActivity.Instance.ApplicationContext, permission) == Permission.Granted;
            }
            catch (Exception e)
            {
                // A failure while checking is reported as not granted.
                Log.Exception("IPermissionService_Impl.CheckPermission", e);
                return false;
            }
            
        }
    }
}
