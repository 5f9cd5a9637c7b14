/*
 * Calls the user management API to list countries, get a country's support contact, read a user's
 * data, send a PIN, change a password with a PIN, change an expired password and fetch a photo.
 * User paths are templates whose {userName} placeholder is filled by FormatWith from the given
 * username. Most calls turn the Inet OAuth flag off. The countries and user-data methods accept a
 * caller configuration that replaces their default one entirely.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
	/// <summary>
	/// Service to handle User data in User Service
	/// </summary>
	public class UserService : BaseOimService, IUserService
	{
		private readonly string ALL_COUNTRIES = "/api/user/countries";
		private readonly string SUPPORT_CONTACT = "/api/user/supportcontact";
		/// <summary>
		/// With username user42, the path becomes /api/user/user42.
		/// </summary>
		private readonly string DATA_USER = "/api/user/{userName}";
		private readonly string SEND_PIN = "/api/user/{userName}/sendPIN";
		private readonly string CHANGE_PASSWORD = "/api/user/{userName}/changePassword";
		private readonly string CHANGE_EXPIRED_PASSWORD = "/api/user/{userName}/changeExpiredPassword";
		private readonly string DELIVERY_TYPE = "deliveryType";
		private readonly string COUNTRY = "country";

		#region Métodos utilizados

		public Task<IList<Country>> GetAllCountriesAsync(ServiceConfigurationOim serviceConfiguration = null)
		{
			string url = ALL_COUNTRIES;
			// A configuration passed in is used as it is; its flags are not merged with these
			// defaults.
			ServiceConfigurationOim servConfig = serviceConfiguration ?? new ServiceConfigurationOim
			{
				AvoidBackendExceptionHandling = true,
				OAuthInet = false,
				AvoidCaptchaExceptionHandling = true,
				RetryToast = false,
				RetryModal = false
			};
			return GetAsync<IList<Country>>(url, servConfig);
		}

		public Task<SupportContact> GetSupportContactAsync(Country country)
		{
			// The country must not be null, since its CountryId is read directly and sent as the
			// country parameter.
			Dictionary<string, string> requestParams = new Dictionary<string, string> { { COUNTRY, country.CountryId } };
			return GetAsync<SupportContact>(SUPPORT_CONTACT, requestParams, new ServiceConfigurationOim
			{
				OAuthInet = false,
				AvoidCaptchaExceptionHandling = true
			});
		}

		public Task<UserData> GetUserDataAsync(string username, ServiceConfigurationOim serviceConfiguration = null)
		{
			// The lambda parameter is named userName, matching the {userName} placeholder in the
			// template.
			string url = DATA_USER.FormatWith(userName => username);
			try
			{
				return GetAsync<UserData>(url, serviceConfiguration ?? new ServiceConfigurationOim
				{
					AvoidBackendExceptionHandling = true,
					RetryToast = false,
					RetryModal = false,
					OAuthInet = false
				});
			}
			catch (OimException ex)
			{
				throw ex;
			}
		}

		public Task<ResponseOim> SendPinToUserAsync(string username, string deliveryType)
		{
			string url = SEND_PIN.FormatWith(userName => username);
			try
			{
				// The delivery type is sent as the deliveryType field. Unlike the other user
				// calls, this one leaves the Inet OAuth flag at its default.
				return PostAsync<ResponseOim>(url, new Dictionary<string, string> { { DELIVERY_TYPE, deliveryType } }, new ServiceConfigurationOim
				{
					AvoidBackendExceptionHandling = true
				});
			}
			catch (OimException e)
			{
				throw e;
			}
		}

		public Task<ResponseOim> ChangePasswordAsync(string username, string pin, string newPassword)
		{
			string url = CHANGE_PASSWORD.FormatWith(userName => username);
			try
			{
				// Sent with PUT, the body holds the new password under the name password together
				// with the PIN.
				return PutJsonAsync<ResponseOim>(url, new { password = newPassword, pin }, null, new ServiceConfigurationOim
				{
					AvoidBackendExceptionHandling = true,
					OAuthInet = false
				});
			}
			catch (OimException e)
			{
				throw e;
			}
		}

		public Task<ResponseOim> ChangeExpiredPasswordAsync(string username, string oldPassword, string newPassword)
		{
			string url = CHANGE_EXPIRED_PASSWORD.FormatWith(userName => username);
			try
			{
				// Sent with PUT, the body carries oldPassword and newPassword under those names.
				return PutJsonAsync<ResponseOim>(url, new { oldPassword, newPassword }, null, new ServiceConfigurationOim
				{
					AvoidBackendExceptionHandling = true,
					OAuthInet = false
				});
			}
			catch (OimException e)
			{
				throw e;
			}
		}

		public Task<byte[]> GetUserPhoto(string url)
		{
			// The photo URL is fetched as raw bytes with a null configuration.
			return GetImageUrlAsync(url, null);
		}
		#endregion

	}
}
