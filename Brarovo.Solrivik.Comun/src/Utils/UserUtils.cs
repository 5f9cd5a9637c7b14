using Brarovo.Solrivik.Comun.Services;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class UserUtils
    {
        /// <summary>
        /// Indicates if user is in whitelist.
        /// </summary>
        /// <param name="username">Used for login.</param>
        public static bool IsUserInWhitelist(string username)
        {
            // The username must match a whitelist entry exactly. No case folding or trimming is
            // done.
            return (ConfigurationFacade.Configuration.Login["whitelist"]
                .ToObject<List<string>>() ?? new List<string>()).Contains(username);
        }

        /// <summary>
        /// Returns false for a null or empty type. Otherwise it checks the type against one of four
        /// configuration lists, chosen by the two flags.
        /// </summary>
        public static bool CanUserTypeAccess(string userType, bool IsLoginFranchisee, bool IsValidationAccessUserAvailable)
        {
            if (string.IsNullOrEmpty(userType))
            {
                return false;
            }

            string keyUserType;
            if (IsLoginFranchisee)
            {
                keyUserType = IsValidationAccessUserAvailable ? "usersFranchiseeWithValidation" : "usersFranchiseeWithoutValidation";
            }
            else
            {
                keyUserType = IsValidationAccessUserAvailable ? "usersWithValidation" : "usersWithoutValidation";
            }

            // The type is upper-cased before the lookup, so the entries in the configured list
            // must be upper-case to match. For example, "staff" is only found if the list holds
            // "STAFF".
            return (ConfigurationFacade.Configuration.Login[keyUserType]
                .ToObject<List<string>>() ?? new List<string>()).Contains(userType.ToUpper());
        }

        /// <summary>
        /// Checks if the inserted username is in the shared list.
        /// </summary>
        /// <param name="hashedUsers">Users list.</param>
        /// <param name="username">Used for login.</param>
        /// <returns>True if in list or false if not.</returns>
        public static bool IsUserWithOpenAMoAuthActive(List<string> hashedUsers, string username)
        {
            // The list holds SHA-256 hashes, so only the hash of the username is compared. A null
            // or empty list gives false.
            var hashedUsername = GenericUtils.HashSHA256(username);
            if (hashedUsers.IsNotNullOrEmpty() && hashedUsers.Contains(hashedUsername))
            {
                return true;
            }

            return false;
        }
    }
}
