/*
 * Wraps a page of hashtags for binding: its total, and each hashtag turned into a HashtagItem
 * inside a range-enabled observable collection.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Model;
using System.Linq;

namespace Brarovo.Solrivik.InStories.Model
{
    public class HashtagPageItem : ObservableObject
    {
        #region Properties

        private int total;
        private RangeEnabledObservableCollection<HashtagItem> hashtagItems;

        public int Total
        {
            get => total;
            set => SetProperty(ref total, value);
        }

        public RangeEnabledObservableCollection<HashtagItem> HashtagItems
        {
            get => hashtagItems;
            set => SetProperty(ref hashtagItems, value);
        }
        
        #endregion

        /// <summary>
        /// HashtagItems is always created, even for a null page or null hashtag list, so bindings
        /// get an empty collection, and Total stays 0 when there is no page.
        /// </summary>
        public HashtagPageItem(HashtagPage hashtagPage)
        {
            HashtagItems = new RangeEnabledObservableCollection<HashtagItem>();

            if (hashtagPage != null)
            {
                Total = hashtagPage.Total;

                if (hashtagPage.Hashtags != null)
                {
                    foreach (HashtagItem hashtag in hashtagPage.Hashtags.Select(h => new HashtagItem(h)).Where(h => h != null))
                    {
                        HashtagItems.Add(hashtag);
                    }
                }
            }
        }
    }
}
