/*
 * Answers a GetCountries request with an already completed task holding an empty array, whatever
 * data is passed, so the caller always receives zero results.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

using System;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Utils.WebActions
{
    public class GetCountriesFuncCallback : IWebFuncCallback
    {
        public string Identifier => "GetCountries";

        public Func<string, Task<object[]>> Function => GetCountries;

        private Task<object[]> GetCountries(object data)
        {
            return Task.FromResult(new object[] { });
        }
    }
}
