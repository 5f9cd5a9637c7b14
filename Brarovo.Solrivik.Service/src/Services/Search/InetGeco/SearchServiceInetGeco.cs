/*
 * Runs search calls against the GraphQL backend and maps the replies into the app's search models.
 * GetSearchAsync fetches the people and store totals with two count requests. GetSearchDataAsync
 * picks a branch by the requested result type, posts the caller's request, and passes the reply to
 * the matching mapper together with a total and the request offset. GetServiceHeaders supplies a
 * site name header and adds an admin scope flag when the current admin profile is enabled.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Mappers;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.Search;
using Brarovo.Solrivik.Service.Model.Search.Inetgeco;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Service.Request.Search.Persons;
using Brarovo.Solrivik.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service.Services.Search.InetGeco
{
    public class SearchServiceInetGeco : BaseQLService, ISearchServiceInetGeco
    {
        public SearchServiceInetGeco()
        {
        }

        /// <summary>
        /// The search text is not used here; both totals come from count requests built without it.
        /// People are counted first, then stores, one after the other. A null response from either
        /// count gives a total of zero.
        /// </summary>
        public async Task<Model.SearchResult> GetSearchAsync(string searchText)
        {
            var result = new Model.SearchResult();
            var personCount = await PostAsync<CountSearchsInetGeco>(new SearchPersonsCountRequest(), string.Empty);
            var storesCount = await PostAsync<CountSearchsInetGeco>(new SearchStoresCountRequest(), string.Empty);
            result.People = new Model.SearchData { Total = personCount?.CountPersons ?? 0 };
            result.Stores = new Model.SearchData { Total = storesCount?.CountStore ?? 0 };
            return result;
        }


        /// <summary>
        /// The branch is chosen by comparing T with three types. Any other T returns default(T),
        /// which is null for a reference type, and sends no request. People and stores take their
        /// total from the request's own Total. News takes PageInfo.TotalElements from the reply, or
        /// 0 when the reply or its page info is null. The cast goes through object because T has no
        /// constraint.
        /// </summary>
        public async Task<T> GetSearchDataAsync<T>(BaseSearchRequest baseSearchRequest, bool invalidateCache)
        {
            T response = default(T);
            if (typeof(T) == typeof(PersonsSearch))
            {
                response = (T)(object)PersonMapper.FromInetGecoPersons(await PostAsync<PersonsSearchContent>(
                baseSearchRequest,
                string.Empty,
                new ServiceConfiguration { RetryModal = false, RetryToast = true }), baseSearchRequest.Total, baseSearchRequest.Offset);
            }
            if (typeof(T) == typeof(StoresSearch))
            {
                response = (T)(object)StoresMapper.FromInetGecoStores(await PostAsync<StoresSearchContent>(
                baseSearchRequest,
                string.Empty,
                new ServiceConfiguration { RetryModal = false, RetryToast = true }), baseSearchRequest.Total, baseSearchRequest.Offset);
            }
            if (typeof(T) == typeof(NewsSearch))
            {
                // This is the only branch that passes a node name ("contents"). The people and
                // store branches pass an empty string.
                var result = await PostAsync<NewsSearchContent>(
                baseSearchRequest,
                "contents",
                new ServiceConfiguration { RetryModal = false, RetryToast = true });
                response = (T)(object)NewsMapper.FromInetGecoNews(result, result?.PageInfo?.TotalElements ?? 0, baseSearchRequest.Offset);
            }
            return response;
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            // The site name header is always present. The admin scope entry is added only when a
            // profile exists and IsEnabled is true.
            var result = new Dictionary<string, string> { { SiteHeadersGlobals.Name, SiteHeadersGlobals.InetWebValue } };

            // The profile is looked up on every call, so a change to it affects the next set of
            // headers.
            var profile = Facades.Get<IInetGecoUserService>().AdminProfile;
            if (profile != null && profile.IsEnabled) result.Add(SiteHeadersGlobals.AdminScope, "true");
            return result;
        }
    }
}
