/*
 * Forwards a tagged log message to the platform's INativeLogService, which is resolved through
 * DependencyService on every call.
 */
using Brarovo.Solrivik.Comun.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
	public class NativeLogService
	{
		public NativeLogService()
		{
		}

		public static void WriteLog(string tag, string message)
		{
			DependencyService.Get<INativeLogService>().WriteLog(tag, message);
		}
	}
}
