/*
 * Declares a single asynchronous lookup from a video id string to a VideoArticle.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    public interface IVideoService
    {
        Task<VideoArticle> GetVideoUrlAsync(string idVideo);
    }
}
