/*
 * Bindable summary of a hashtag: its id, name, publish count, a localized count label, a total
 * and, when the service sends them, its feeds as FeedItems. Everything is filled once, in the
 * constructor. A null hashtag leaves every property at its default, and FeedItems stays null.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.InStories.Service.Model;
using System.Linq;
using System.Collections.ObjectModel;
using Brarovo.Solrivik.Comun.Localization;

namespace Brarovo.Solrivik.InStories.Model
{
    public class HashtagItem : ObservableObject
    {
        #region Properties

        private string idHashtag;
        private string hashtagText;
        private long publishCount;
        private string publishCountText;
        private int total;
        private ObservableCollection<FeedItem> feedItems;

        public string IdHashtag
        {
            get => idHashtag;
            set => SetProperty(ref idHashtag, value);
        }

        public string HashtagText
        {
            get => hashtagText;
            set => SetProperty(ref hashtagText, value);
        }

        public long PublishCount
        {
            get => publishCount;
            set => SetProperty(ref publishCount, value);
        }

        public string PublishCountText
        {
            get => publishCountText;
            set => SetProperty(ref publishCountText, value);
        }

        public int Total
        {
            get => total;
            set => SetProperty(ref total, value);
        }

        public ObservableCollection<FeedItem> FeedItems
        {
            get => feedItems;
            set => SetProperty(ref feedItems, value);
        }

        #endregion

        #region constructors
        
        public HashtagItem(Hashtag hashtag)
        {
            if (hashtag == null)
                return;

            LoadHashtagProperties(hashtag);
        }

        #endregion

        /// <summary>
        /// Runs only from the constructor, with a non-null hashtag.
        /// </summary>
        private void LoadHashtagProperties(Hashtag hashtag)
        {
            IdHashtag = hashtag.Id;
            HashtagText = hashtag.Name;
            PublishCount = hashtag.PublishCount;
            // The count is formatted with group separators and no decimals, then followed by the
            // localized label: 12345 becomes "12,345" plus the label, and the separator depends on
            // the current culture.
            PublishCountText = $"{PublishCount:N0} {TextResources.is_search_hashtag_publish_count_text}";
            Total = hashtag.Total;

            // FeedItems is created only when feeds are present, so consumers may see null instead
            // of an empty list.
            if (hashtag.Feeds != null)
            {
                FeedItems = new ObservableCollection<FeedItem>();

                foreach (FeedItem feed in hashtag.Feeds.Select(f => new FeedItem(f)).Where(f => f != null))
                {
                    FeedItems.Add(feed);
                }
            }
        }
    }
}
