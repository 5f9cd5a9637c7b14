/*
 * Keeps User and GecoUser objects in secure storage as JSON strings under a key the caller gives.
 * The setters serialize with Json.NET and save through SecureStorageUtils, and the getters load
 * and deserialize. GecoUserService reads a GecoUser back with GetGecoDataAsync as its fallback.
 */
using System;
using System.Security.Authentication;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Model;
using User = Brarovo.Solrivik.Service.Model.User;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Utils
{
    public static class SecureStorageServiceUtil
    {
        public static async Task SetGecoData(string Key, GecoUser gecouser)
        {
            string GecoDevToken = JsonConvert.SerializeObject(gecouser);

            await SecureStorageUtils.SaveDataAsync(Key, GecoDevToken);
        }

        public static async Task SetData(string Key, User user)
        {
            string userdata = JsonConvert.SerializeObject(user);

            await SecureStorageUtils.SaveDataAsync(Key, userdata);
        }

        public static async Task<User> GetDataAsync(string Key)
        {
            string data = await SecureStorageUtils.LoadDataAsync(Key);

            // The stored text must be JSON for a User; Json.NET leaves any member it finds no
            // value for at its default.
            return JsonConvert.DeserializeObject<User>(data);
        }

        public static async Task<GecoUser> GetGecoDataAsync(string Key)
        {
            string data = null;

				data = await SecureStorageUtils.LoadDataAsync(Key);


            return JsonConvert.DeserializeObject<GecoUser>(data);
        }
    }
}
