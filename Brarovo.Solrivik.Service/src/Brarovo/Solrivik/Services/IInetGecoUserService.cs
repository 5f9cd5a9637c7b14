using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Services
{
    /// <summary>
    /// Holds the current user for the app alongside the admin profile; the user is loaded by
    /// InitializeGecoUserAsync and refreshed by ReloadGecoUserAsync.
    /// </summary>
    public interface IInetGecoUserService
    {
        #region Properties

        /// <summary>
        /// Read-only on this interface; UpdateAdminProfile is the only member declared here that
        /// changes its enabled state.
        /// </summary>
        AdminProfile AdminProfile { get; }

        /// <summary>
        /// Gets or sets the own user.
        /// </summary>
        /// <value>
        /// The user.
        /// </value>
        GecoUser OwnUser { get; set; }

        /// <summary>
        /// Gets if user is franchisee
        /// </summary>
        bool IsFranchiseeUser { get; }

        /// <summary>
        /// Gets if user is candidate
        /// </summary>
        bool IsCandidateUser { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes the user.
        /// </summary>
        Task<bool> InitializeGecoUserAsync(bool invalidateCache = false);

        /// <summary>
        /// Reloads the user.
        /// </summary>
        /// <returns></returns>
        Task<GecoUser> ReloadGecoUserAsync();

        /// <summary>
        /// Updates the admin profile.
        /// </summary>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        void UpdateAdminProfile(bool isEnabled);

        #endregion Methods
    }
}
