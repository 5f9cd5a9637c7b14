/*
 * Loads projects over GraphQL. GetProject reads a single element from the content node, while
 * GetProjects and GetProjectsByCategory both read a project page from the contents node. Each call
 * gets a new default ServiceConfiguration. GetServiceHeaders adds the admin scope header next to
 * the site name header only when the admin profile is enabled.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Services;
using ServiceConfiguration = Brarovo.Solrivik.Comun.Services.ServiceConfiguration;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public class BCProjectService : BCBaseServiceQL, IBCProjectService
    {
        readonly string CONTENT_DETAIL_NODE = "content";
        readonly string CONTENTS_NODE = "contents";

        public Task<BCBaseElement> GetProject(BCProjectRequest request, bool invalidateCache = false)
        {
            return PostAsync<BCBaseElement>(request, CONTENT_DETAIL_NODE, new ServiceConfiguration());
        }

        public Task<BCProjectPage> GetProjects(BCProjectsRequest request, bool invalidateCache = false)
        {
            // Both list methods use the contents node, so they differ only in the request type the
            // caller builds.
            return PostAsync<BCProjectPage>(request,CONTENTS_NODE, new ServiceConfiguration());
        }

        public Task<BCProjectPage> GetProjectsByCategory(BCProjectsByCategoryRequest request, bool invalidateCache = false)
        {
            return PostAsync<BCProjectPage>(request, CONTENTS_NODE, new ServiceConfiguration());
        }

        protected override global::System.Collections.Generic.IDictionary<string, string> GetServiceHeaders()
        {
            Dictionary<string, string> headers= new Dictionary<string, string>
            {   
                {
                    SiteHeadersGlobals.Name,
                    SiteHeadersGlobals.BoostTheChangeValue
                }
            };
            // The profile is fetched from the facade on every GetServiceHeaders call, so a change
            // to its enabled flag shows in the headers built after it.
            var profile= Facades.Get<IInetGecoUserService>().AdminProfile;
            if (profile!=null && profile.IsEnabled)
            {
                headers.Add(SiteHeadersGlobals.AdminScope,"true");
            }
            return headers;
        }
    }
}
