using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.InStories.Model;

namespace Brarovo.Solrivik.InStories.Utils
{
    /// <summary>
    /// A clickable word of a caption carries the user or tag it names.
    /// </summary>
    public static class ClickableWordExtensions
    {
        public static GecoUserItem GetGecoUserItem(this ClickableWord word)
        {
            return word?.Data as GecoUserItem;
        }

        public static TagItem GetTagItem(this ClickableWord word)
        {
            return word?.Data as TagItem;
        }
    }
}
