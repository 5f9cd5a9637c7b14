using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Platform hook that hands a ShareItem to the system share feature. It is synchronous and
    /// returns no result.
    /// </summary>
    public interface ISharingService
    {
        /// <summary>
        /// Shares the specified share item.
        /// </summary>
        /// <param name="shareItem">The share item.</param>
        void Share(ShareItem shareItem);
    }
}
