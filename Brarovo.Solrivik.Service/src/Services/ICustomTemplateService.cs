/*
 * Declares one asynchronous lookup of a CustomTemplate by filter, where invalidateCache is
 * optional and defaults to false.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service.Services
{
    public interface ICustomTemplateService
    {
        Task<CustomTemplate> GetCustomTemplateAsync(CustomTemplateFilter customTemplateFilter, bool invalidateCache = false);
    }
}
