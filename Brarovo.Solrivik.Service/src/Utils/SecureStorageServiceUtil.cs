/*
 * Stores User and GecoUser objects as JSON strings under a key the caller gives, using
 * SecureStorageUtils, and reads them back. A value must be read with the Get method that matches
 * the type saved under that key, because each Get method deserializes into its own type.
 */
using Newtonsoft.Json;
using Brarovo.Solrivik.Service.Model;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Utils
{
    public static class SecureStorageServiceUtil
    {
        public static async Task SetGecoData(string Key, GecoUser gecouser)
        {
            await SecureStorageUtils.SaveDataAsync(Key, JsonConvert.SerializeObject(gecouser));
        }

        public static async Task SetData(string Key, User user)
        {
            await SecureStorageUtils.SaveDataAsync(Key, JsonConvert.SerializeObject(user));
        }

        public static async Task<User> GetDataAsync(string Key)
        {
            string json = await SecureStorageUtils.LoadDataAsync(Key);
            // If LoadDataAsync yields null, Newtonsoft's DeserializeObject throws
            // ArgumentNullException instead of returning null.
            return JsonConvert.DeserializeObject<User>(json);
        }

        public static async Task<GecoUser> GetGecoDataAsync(string Key)
        {
            string json = await SecureStorageUtils.LoadDataAsync(Key);
            return JsonConvert.DeserializeObject<GecoUser>(json);
        }
    }
}
