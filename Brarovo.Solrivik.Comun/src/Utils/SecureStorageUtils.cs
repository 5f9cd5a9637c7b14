/*
 * Wraps platform secure storage so callers never see its exceptions: saves and clears fail
 * silently, and loads return an empty string for both a missing key and a failed read.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class SecureStorageUtils
    {
        public const string LOGIN_DATA = "login-data";
        public const string INET_GECO_USER_DATA = "inet-geco-user-data";
        public const string INSTORIES_USER_DATA = "instories-user-data";

        public static async Task SaveDataAsync(string Key, string LoginData)
        {
            try
            {
                await SecureStorage.SetAsync(Key, LoginData);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ?? turns a missing key's null into "", so callers cannot tell absence from an error or
        /// an empty stored value.
        /// </summary>
        public static async Task<string> LoadDataAsync(string Key)
        {
            try
            {
                return await SecureStorage.GetAsync(Key) ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static void Clear()
        {
            try
            {
                SecureStorage.RemoveAll();
            }
            catch (Exception)
            {
            }
        }
    }
}
