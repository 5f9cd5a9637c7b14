/*
 * Request filter that is sent as JSON, with ConfigurationId going out under the "articleId" key.
 * The factory fills it from the app's general configuration and the current locale.
 */
using Brarovo.Solrivik.Comun.Services;
using System;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
	public class ConfigurationRequestFilter
	{
		[JsonProperty("articleId")]
		public int ConfigurationId { get; set; }
		[JsonProperty("groupId")]
		public int GroupId { get; set; }
		[JsonProperty("country")]
		public string Country { get; set; }
		[JsonProperty("language")]
		public string Language { get; set; }

		/// <summary>
		/// Both ids go through Convert.ToInt32, so a null entry gives 0 and a non-numeric string
		/// throws FormatException.
		/// </summary>
		public static ConfigurationRequestFilter CreateAppConfigurationFilter()
		{
			return new ConfigurationRequestFilter
			{
				ConfigurationId = Convert.ToInt32(ConfigurationFacade.Configuration.General["idConfiguration"]),
				GroupId = Convert.ToInt32(ConfigurationFacade.Configuration.General["groupId"]),
				Country = LocalizeService.GetCountry(),
				Language = LocalizeService.GetLanguage()
			};
		}
	}
}
