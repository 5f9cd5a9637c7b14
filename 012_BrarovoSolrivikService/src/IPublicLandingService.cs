using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Public landing, about-us and quiz content.
    /// </summary>
    public interface IPublicLandingService
    {
        Task<PublicContent> GetPublicContent();

        Task<PublicAboutUsContent> GetAboutUsContent();

        Task<PublicQuizContent> GetQuizContent();
    }
}
