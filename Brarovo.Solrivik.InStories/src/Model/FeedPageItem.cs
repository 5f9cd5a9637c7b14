/*
 * Holds one cursor-paged list of feed entries. Each call to Add stores the page's HasNextPage flag
 * and next cursor and appends the page's feeds as FeedItems to the same collection. After each
 * append, the first entry of the whole list is marked to start playing when it has video.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.InStories.Service.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Brarovo.Solrivik.InStories.Model
{
    public class FeedPageItem : ObservableObject
    {
        #region Properties
        private bool hasNextPage;
        private string nextCursor;
        private ObservableCollection<FeedItem> feedItems;
        /// <summary>
        /// Starts at -1.
        /// </summary>
        private int indexiOSHackVisibility = -1;

        public bool HasNextPage
        {
            get => hasNextPage;
            set => SetProperty(ref hasNextPage, value);
        }

        public string NextCursor
        {
            get => nextCursor;
            set => SetProperty(ref nextCursor, value);
        }

        public ObservableCollection<FeedItem> FeedItems
        {
            get => feedItems;
            set => SetProperty(ref feedItems, value);
        }

        public int IndexiOSHackVisibility
        {
            get => indexiOSHackVisibility;
            set => SetProperty(ref indexiOSHackVisibility, value);
        }

        #endregion

        public FeedPageItem(FeedPage feedPage)
        {
            Add(feedPage);
        }

        /// <summary>
        /// A null page changes nothing. A page without paging info reports no next page and a null
        /// cursor.
        /// </summary>
        public void Add(FeedPage feedPage)
        {
            if (feedPage == null)
                return;

            HasNextPage = feedPage.PageInfo?.HasNextPage ?? false;
            NextCursor = feedPage.PageInfo?.NextCursor;

            FillFeed(feedPage.Feeds);
        }
        
        /// <summary>
        /// Virtual, so subclasses can change how feeds are turned into items. A null feed list
        /// leaves the collection as it was; otherwise the collection is created on first use.
        /// </summary>
        protected virtual void FillFeed(IEnumerable<Feed> feeds)
        {
            if (feeds == null)
                return;

            if (FeedItems == null)
                FeedItems = new ObservableCollection<FeedItem>();

            foreach( FeedItem feed in feeds.Select(f => new FeedItem(f)).Where(f => f != null))
            {
                FeedItems.Add(feed);
            }

            
            // This checks the first item of the whole collection, not the first of the page just
            // added, so later pages can set the flag on that same item again.
            if (FeedItems.Any() && FeedItems.First().HasVideo)
            {
                FeedItems.First().PlayIsPending = true;
            }
        }
    }
}
