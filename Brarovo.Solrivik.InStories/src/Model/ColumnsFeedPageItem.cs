using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.InStories.Service.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Brarovo.Solrivik.InStories.Model
{
    /// <summary>
    /// A feed page laid out in rows of three posts (profile and hashtag grids).
    /// </summary>
    public class ColumnsFeedPageItem : FeedPageItem
    {
        private ObservableCollection<ColumnsFeedItem> columnsFeedItems;

        public ObservableCollection<ColumnsFeedItem> ColumnsFeedItems
        {
            get => columnsFeedItems;
            set => SetProperty(ref columnsFeedItems, value);
        }

        public ColumnsFeedPageItem(FeedPage feedPage) : base(feedPage)
        {
        }

        /// <summary>
        /// New posts first fill the free places of the last row, then open new rows.
        /// </summary>
        protected override void FillFeed(IEnumerable<Feed> feeds)
        {
            int firstNew = FeedItems?.Count ?? 0;

            base.FillFeed(feeds);

            if (ColumnsFeedItems == null)
                ColumnsFeedItems = new ObservableCollection<ColumnsFeedItem>();

            if (FeedItems == null)
                return;

            for (int i = firstNew; i < FeedItems.Count; i++)
            {
                FeedItem feedItem = FeedItems[i];
                int column = i % 3;

                if (column == 0)
                {
                    ColumnsFeedItems.Add(new ColumnsFeedItem { Left = feedItem });
                }
                else
                {
                    // A row is replaced, not changed in place, so the list redraws it.
                    ColumnsFeedItem last = ColumnsFeedItems[ColumnsFeedItems.Count - 1];
                    ColumnsFeedItem row = new ColumnsFeedItem
                    {
                        Left = last.Left,
                        Center = column == 1 ? feedItem : last.Center,
                        Right = column == 2 ? feedItem : last.Right
                    };
                    ColumnsFeedItems[ColumnsFeedItems.Count - 1] = row;
                }
            }
        }
    }

    /// <summary>
    /// One row of the grid; empty places are null.
    /// </summary>
    public class ColumnsFeedItem : ObservableObject
    {
        private FeedItem left;
        private FeedItem center;
        private FeedItem right;

        public FeedItem Left
        {
            get => left;
            set => SetProperty(ref left, value);
        }

        public FeedItem Center
        {
            get => center;
            set => SetProperty(ref center, value);
        }

        public FeedItem Right
        {
            get => right;
            set => SetProperty(ref right, value);
        }
    }
}
