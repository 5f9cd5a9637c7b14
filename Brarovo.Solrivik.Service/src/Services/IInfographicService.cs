/*
 * Declares one asynchronous lookup of an Infographic by filter, with invalidateCache defaulting to
 * false.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service.Services
{
    public interface IInfographicService
    {
        Task<Infographic> GetInfographicAsync(InfographicFilter infographicFilter, bool invalidateCache = false);
    }
}
