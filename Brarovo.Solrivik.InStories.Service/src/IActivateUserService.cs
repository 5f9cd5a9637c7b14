/*
 * Declares one parameterless asynchronous activation call whose result is a GecoUser.
 */
namespace Brarovo.Solrivik.InStories.Service
{
    using System.Threading.Tasks;
    using Brarovo.Solrivik.InStories.Service.Model;
    
    public interface IActivateUserService
    {
        Task<GecoUser> ActivateUser();
    }
}
