  /*
   * Exposes goal and idea queries and idea removal over the GraphQL base service. Each method is a
   * single PostAsync call given the node it reads. The lookups turn off retry modals and toasts,
   * and the headers are narrowed to the site header only.
   */
  using System.Collections.Generic;
  using System.Threading.Tasks;
  using Brarovo.Solrivik.BoostTheChange.Service.Model;
  using Brarovo.Solrivik.BoostTheChange.Service.Request;
  using Brarovo.Solrivik.Comun.Services;
  
  namespace Brarovo.Solrivik.BoostTheChange.Service
  {
      public class BCIdeaService : BCBaseServiceQL, IBCIdeaService
      {
          /// <summary>
          /// Goal pages and idea pages both read the contents node, while a single idea reads
          /// content.
          /// </summary>
          private readonly string CONTENTS_NODE = "contents";
          private readonly string CONTENT_NODE = "content";
          private readonly string DELETE_CONTENT_NODE = "deleteContent";
  
          public Task<BCGoalPage> GetGoalsAsync(BCGoalsRequest request, bool invalidateCache = false)
          {
              return PostAsync<BCGoalPage>(request, CONTENTS_NODE, new ServiceConfiguration {RetryModal = false, RetryToast = false});
          }
  
          public Task<BCIdeaPage> GetIdeasAsync(BCIdeasRequest request, bool invalidateCache = false)
          {
              return PostAsync<BCIdeaPage>(request, CONTENTS_NODE, new ServiceConfiguration {RetryModal = false, RetryToast = false});
          }
  
          public Task<BCIdea> GetIdeaAsync(BCIdeaRequest request, bool invalidateCache = false)
          {
              return PostAsync<BCIdea>(request, CONTENT_NODE, new ServiceConfiguration {RetryModal = false, RetryToast = false});
          }
  
          public Task<bool> RemoveIdeaAsync(BCRemoveContentRequest request)
          {
              // Removal is the only call here that passes null instead of a ServiceConfiguration.
              return PostAsync<bool>(request, DELETE_CONTENT_NODE, null);
          }
  
          public IDictionary<string, string> GetHeaders()
          {
              return GetServiceHeaders();
          }
  
          /// <summary>
          /// This override replaces the BCBaseServiceQL headers, so calls from this service never
          /// send the admin scope header, even when an admin profile is enabled. GetHeaders returns
          /// this same set.
          /// </summary>
          protected override IDictionary<string, string> GetServiceHeaders()
          {
              return new Dictionary<string, string>
              {
                  { Comun.Utils.SiteHeadersGlobals.Name, Comun.Utils.SiteHeadersGlobals.BoostTheChangeValue}
              };
          }
      }
  }
