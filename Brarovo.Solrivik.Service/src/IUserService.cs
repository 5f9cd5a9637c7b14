using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Public API to access the service which manage login.
    /// </summary>
    public interface IUserService
    {
        #region Methods

        /// <summary>
        /// Get all countries.
        /// </summary>
        /// <returns> A Task<IList<Country>> </returns>
        Task<IList<Country>> GetAllCountriesAsync(ServiceConfigurationOim serviceConfiguration = null);

        /// <summary>
        /// Get the support contact.
        /// </summary>
        /// <param name="country">The specific country to get the support contact.</param>
        /// <returns> A Task<SupportContact> </returns>
        Task<SupportContact> GetSupportContactAsync(Country country);

        /// <summary>
        /// Gets the user data defined by username.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <returns></returns>
        Task<UserData> GetUserDataAsync(string username, ServiceConfigurationOim serviceConfiguration = null);

        /// <summary>
        /// Sends the PIN to user.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="deliveryType">Type of the delivery.</param>
        /// <returns></returns>
        Task<ResponseOim> SendPinToUserAsync(string username, string deliveryType);

        /// <summary>
        /// Changes the password.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="pin">The pin.</param>
        /// <param name="newPassword">The new password.</param>
        /// <returns></returns>
        Task<ResponseOim> ChangePasswordAsync(string username, string pin, string newPassword);

        /// <summary>
        /// Changes the expired password.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="oldPassword">The old password.</param>
        /// <param name="newPassword">The new password.</param>
        /// <returns></returns>
        Task<ResponseOim> ChangeExpiredPasswordAsync(string username, string oldPassword, string newPassword);

        /// <summary>
        /// Gets the user's photo.
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        Task<byte[]> GetUserPhoto(string url);
        #endregion
    }
}
