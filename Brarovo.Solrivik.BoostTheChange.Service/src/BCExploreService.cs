  /*
   * Sends a structure category count request through the GraphQL base service and returns the
   * result as BCCountContent, passing an empty string as the second argument and a default
   * ServiceConfiguration.
   */
  using System.Threading.Tasks;
  using Brarovo.Solrivik.BoostTheChange.Service.Model;
  using Brarovo.Solrivik.BoostTheChange.Service.Request;
  using Brarovo.Solrivik.BoostTheChange.Service.Services;
  using Brarovo.Solrivik.Comun.Services;
  
  namespace Brarovo.Solrivik.BoostTheChange.Service
  {
    public class BCExploreService : BCBaseServiceQL, IBCExploreService
    {
        public Task<BCCountContent> GetStructureCategoryCount(BCStructureCategoryCountRequest request)
        {
            return PostAsync<BCCountContent>(request, string.Empty, new ServiceConfiguration());
        }
    }
  }
