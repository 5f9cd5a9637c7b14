using Brarovo.Solrivik.Comun.Utils;
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Text;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Credentials of the signed-in user: user name, password and PIN, and the OpenID tokens. Each
    /// value is kept in secure storage, so it survives a restart, and cached in memory once read.
    /// An empty stored value reads as null.
    /// </summary>
    public static class CredentialsService
    {
        private const string USERNAME_KEY = "credentials-username";
        private const string PASSWORD_KEY = "credentials-password";
        private const string PIN_KEY = "credentials-pin";
        private const string ACCESS_TOKEN_KEY = "credentials-access-token";
        private const string ID_TOKEN_KEY = "credentials-id-token";
        private const string REFRESH_TOKEN_KEY = "credentials-refresh-token";
        private const string EXPIRES_IN_TOKEN_KEY = "credentials-expires-in-token";

        private static readonly object locker = new object();
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string Username
        {
            get => GetValue(USERNAME_KEY);
            set => SetValue(USERNAME_KEY, value);
        }

        public static string Password
        {
            get => GetValue(PASSWORD_KEY);
            set => SetValue(PASSWORD_KEY, value);
        }

        /// <summary>
        /// The user name sent to the OpenID token endpoint.
        /// </summary>
        public static string UsernameOpenId => Username;

        public static string Pin
        {
            get => GetValue(PIN_KEY);
            set => SetValue(PIN_KEY, value);
        }

        public static string AccessToken
        {
            get => GetValue(ACCESS_TOKEN_KEY);
            set => SetValue(ACCESS_TOKEN_KEY, value);
        }

        public static string IdToken
        {
            get => GetValue(ID_TOKEN_KEY);
            set => SetValue(ID_TOKEN_KEY, value);
        }

        public static string RefreshToken
        {
            get => GetValue(REFRESH_TOKEN_KEY);
            set => SetValue(REFRESH_TOKEN_KEY, value);
        }

        /// <summary>
        /// Expiry of the access token as a UTC Unix timestamp, written by OpenIdService.
        /// </summary>
        public static string ExpiresInToken
        {
            get => GetValue(EXPIRES_IN_TOKEN_KEY);
            set => SetValue(EXPIRES_IN_TOKEN_KEY, value);
        }

        /// <summary>
        /// Basic header built from the user name and password; null while they are not set.
        /// </summary>
        public static AuthenticationHeaderValue AuthenticationBasicHeaderValue
        {
            get
            {
                if (!IsBasicAuthenticated())
                {
                    return null;
                }

                var token = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{Username}:{Password}"));
                return new AuthenticationHeaderValue("Basic", token);
            }
        }

        /// <summary>
        /// Bearer header with the access token; null while there is none.
        /// </summary>
        public static AuthenticationHeaderValue AuthenticationBearerHeaderValue
        {
            get
            {
                if (!HasAccessToken())
                {
                    return null;
                }

                return new AuthenticationHeaderValue("Bearer", AccessToken);
            }
        }

        public static void SetCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public static bool HasAccessToken()
        {
            return !string.IsNullOrEmpty(AccessToken);
        }

        public static bool IsBasicAuthenticated()
        {
            return !string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password);
        }

        /// <summary>
        /// Signed in with a user name and password or with an access token.
        /// </summary>
        public static bool IsAuthenticated()
        {
            return IsBasicAuthenticated() || HasAccessToken();
        }

        private static string GetValue(string key)
        {
            lock (locker)
            {
                if (!values.TryGetValue(key, out var value))
                {
                    value = SecureStorageUtils.LoadDataAsync(key).Result;
                    values[key] = value;
                }

                return string.IsNullOrEmpty(value) ? null : value;
            }
        }

        private static void SetValue(string key, string value)
        {
            lock (locker)
            {
                values[key] = value;
            }

            // Storage cannot hold null, so a cleared value is stored empty.
            SecureStorageUtils.SaveDataAsync(key, value ?? string.Empty);
        }
    }
}
