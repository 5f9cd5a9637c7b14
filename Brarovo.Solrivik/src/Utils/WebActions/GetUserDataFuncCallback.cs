/*
 * Returns the stored login user, read from preferences under the LOGIN_DATA key of the Enviroment
 * store. It is the single element of an already completed task, and no network call is made.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

using System;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Utils.WebActions
{
    public class GetUserDataFuncCallback : IWebFuncCallback
    {
        public string Identifier => "GetUserData";

        public Func<string, Task<object[]>> Function => GetUserData;

        private Task<object[]> GetUserData(object data)
        {
            return Task.FromResult(new object[] { PreferencesServiceFacade.GetKey<User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA) });
        }
    }
}
