using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
	/// <summary>
	/// Service of OpenAM
	/// </summary>
	public class OnBoardingRegisterService : BaseOpenAMService, IOnBoardingRegisterService
	{
		/// <summary>
		/// Method to registry an employees to the inet
		/// </summary>
		/// <param name="payload"></param>
		/// <returns></returns>
		public Task<OnBoardingRegisterOpenAM> RegisterEmployee(OnBoardingRegisterOpenAM payload)
		{
			// The key "serviceAuth" must exist in the OpenAM configuration section, or this lookup
			// fails before any request is sent.
			var url = ConfigurationFacade.Configuration.OpenAM["serviceAuth"].ToString();
			// Every handler is switched off, so a failed registration reaches the caller as a raw
			// exception with no popup, retry or login redirect.
			return PostJsonAsync<OnBoardingRegisterOpenAM>(url, payload, null, new ServiceConfiguration
			{
				AvoidAuthenticationHandling = true,
				AvoidExceptionHandling = true,
				AvoidPopupException = true,
				AvoidBackendExceptionHandling = true,
				RetryModal = false,
				RetryToast = false,
				OAuthInet = false
			});
		}
	}
}
