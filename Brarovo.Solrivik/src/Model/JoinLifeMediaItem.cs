using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// An image of JoinLife, with its url resolved against the GraphQL image host.
    /// </summary>
    public class JoinLifeMediaItem : ObservableObject
    {
        private string imageUrl;

        public string ImageUrl
        {
            get => imageUrl;
            set => SetProperty(ref imageUrl, value);
        }

        public JoinLifeMediaItem(string url)
        {
            ImageUrl = RouterUtils.GetGraphQLUrlImage(url);
        }
    }
}
