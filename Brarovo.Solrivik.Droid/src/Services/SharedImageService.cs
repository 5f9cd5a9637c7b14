/*
 * Reads the whole content behind a URI string into a byte array through the ContentResolver.
 * GetStream turns any parse or open exception into null; GetImage then copies nothing and returns
 * an empty array.
 */
using Android.App;
using Android.Net;
using Brarovo.Solrivik.Comun.Services;
using System.IO;

namespace Brarovo.Solrivik.Droid.Services
{
    public class SharedImageService : ISharedImageService
    {
        public byte[] GetImage(string path)
        {
            using (Stream stream = GetStream(path))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    stream?.CopyTo(ms);
                    return ms?.ToArray();
                }
            }
        }

        private Stream GetStream(string path)
        {
            try
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse(path);
                return Application.Context.ContentResolver.OpenInputStream(uri);
            }
            catch
            {
                return null;
            }
        }
    }
}
