// Stand-in for the Android head's Services/SharedImageService.cs: the bytes of the image another app shared (a
// content URI there; on the phone a file: URI or a path), null when it cannot be opened.
using System;
using System.IO;
using Brarovo.Solrivik.Comun.Services;

namespace Solrivik.Phone.Droid
{
    public class SharedImageService : ISharedImageService
    {
        public byte[] GetImage(string path)
        {
            try
            {
                var file = Uri.TryCreate(path, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : Uri.UnescapeDataString(path ?? "");
                return File.Exists(file) ? File.ReadAllBytes(file) : null;
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
