using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Public API to access the service which manage User photo module.
    /// </summary>
    public interface IUserPhotoService
    {
        #region Methods

        /// <summary>
        /// Upload User photo.
        /// </summary>
        /// <param name="request">Request to send.</param>
        /// <param name="imageAsBytes">image as bytes array.</param>
        /// <param name="serviceConfiguration">The identifier and password of the system used for basic authentication</param>
        /// <returns>Task<UpdateUserPhoto></returns>
        Task<UpdateUserPhoto> UpdateUserPhoto(UserPhotoRequest request, byte[] imageAsBytes, ServiceConfiguration serviceConfiguration);

        
        #endregion
    }
}
