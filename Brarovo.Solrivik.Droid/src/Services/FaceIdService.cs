/*
 * Reports face authentication as unavailable on Android and finishes every credential check at
 * once with false, so callers never see a successful face check.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Droid.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(FaceIdService))]
namespace Brarovo.Solrivik.Droid.Services
{
    public class FaceIdService : IFaceIdService
    {
        public bool IsFaceIdAvailable()
        {
            return false;
        }

        public Task<bool> CheckFaceIdCredential()
        {
            return Task.FromResult(false);
        }
    }
}
