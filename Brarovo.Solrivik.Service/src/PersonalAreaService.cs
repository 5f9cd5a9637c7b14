using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
	/// <summary>
	/// Servicio de la parte privada de la APP.
	/// </summary>
	public class PersonalAreaService : BaseServiceDecorator, IPersonalAreaService
	{
		/// <summary>
		///  Lenguaje en el que se solicita el acceso.
		/// </summary>
		private readonly string LANGUAGE = "lang";

		/// <summary>
		/// Solicita las tarjetas descuento activas.
		/// </summary>
		private readonly string ONLY_ACTIVE_CARDS = "onlyActiveCards";

		/// <summary>
		/// Método con el que pedimos los datos económicos.
		/// </summary>
		/// <returns>Respuesta de los datos económicos de descuento.</returns>
		public Task<EconomicData> GetDiscountData()
		{
			// Reads the discount-card endpoint from the PersonalArea configuration section on
			// every call.
			var url = ConfigurationFacade.Configuration.PersonalArea["urlDiscountCards"].ToString();
			// Only active cards are asked for, in the current app language.
			var requestParams = new Dictionary<string, string>
				{
					{ ONLY_ACTIVE_CARDS, "true" },
					{ LANGUAGE, LocalizeService.GetLanguage()  }
				};

			// Authentication handling is skipped and a longer timeout is asked for on this call.
			ServiceConfiguration config = new ServiceConfiguration
			{
				AvoidAuthenticationHandling = true,
				RequireMoreTimeout = true,
			};

			return GetAsync<EconomicData>(url, requestParams, config);
		}
	}
}
