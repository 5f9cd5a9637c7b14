/*
 * Wraps a service notification as one bindable list row. Reload reads the runtime type of the
 * notification's target entity and from it picks the author, the publication or the follow, and a
 * localized description. The computed flags read FeedItem, FollowItem and Author to decide whether
 * the row shows a thumbnail, an accept button or a follow-back button. Those flags have no setters
 * of their own, so Reload and FollowAnswered raise their change notices by hand.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.InStories.Service.Model;

namespace Brarovo.Solrivik.InStories.Model
{
    /// <summary>
    /// One notification row: who did what, on which publication, or which follow to answer.
    /// </summary>
    public class NotificationItem : ObservableObject
    {
        #region Properties
        private string idNotification;
        private bool read;
        private NotificationType notificationType;
        private GecoUserItem author;
        private FeedItem feedItem;
        private FollowItem followItem;
        private string description;
        private bool showDeleteButton;
        /// <summary>
        /// Starts fully opaque.
        /// </summary>
        private double opacity = 1;

        public string IdNotification
        {
            get => idNotification;
            set => SetProperty(ref idNotification, value);
        }

        public bool Read
        {
            get => read;
            set => SetProperty(ref read, value);
        }

        public NotificationType NotificationType
        {
            get => notificationType;
            set => SetProperty(ref notificationType, value);
        }

        public GecoUserItem Author
        {
            get => author;
            set => SetProperty(ref author, value);
        }

        public FeedItem FeedItem
        {
            get => feedItem;
            set => SetProperty(ref feedItem, value);
        }

        public FollowItem FollowItem
        {
            get => followItem;
            set => SetProperty(ref followItem, value);
        }

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public bool ShowDeleteButton
        {
            get => showDeleteButton;
            set => SetProperty(ref showDeleteButton, value);
        }

        public double Opacity
        {
            get => opacity;
            set => SetProperty(ref opacity, value);
        }

        /// <summary>
        /// The author's photo is drawn in a circle.
        /// </summary>
        public bool ApplyTransformations => true;

        /// <summary>
        /// Notifications about a publication show its thumbnail; follows show a button.
        /// </summary>
        public bool IsFeedNotification => FeedItem != null;

        /// <summary>
        /// A follow request not yet accepted offers to accept it.
        /// </summary>
        public bool IsValidateButton => FollowItem != null && !FollowItem.IsValidated;

        /// <summary>
        /// An accepted follow from someone not followed back offers to follow them.
        /// </summary>
        public bool IsFollowButton => FollowItem != null && FollowItem.IsValidated && !FollowItem.MutualFollow && Author != null && !Author.IsFollowed && !Author.IsPendingAcceptanceMyFollow;

        public bool IsFollowNotification => FollowItem != null;
        #endregion

        public NotificationItem(Notification notification)
        {
            Reload(notification);
        }

        public void Reload(Notification notification)
        {
            // A null notification leaves every property as it was.
            if (notification == null)
                return;

            IdNotification = notification.Id;
            Read = notification.Read;
            NotificationType = notification.NotificationType;

            // The patterns are tried in order, and only the first match runs. Any other entity
            // type leaves Author, FeedItem, FollowItem and Description as they were.
            switch (notification.TargetEntity)
            {
                case Like like:
                    Author = new GecoUserItem(like.Author);
                    // A like whose publication is missing gets a null FeedItem, so
                    // IsFeedNotification is false for that row.
                    FeedItem = like.Feed != null ? new FeedItem(like.Feed) : null;
                    Description = TextResources.is_notification_like_photo;
                    break;
                case FeedComment comment:
                    Author = new GecoUserItem(comment.Author);
                    FeedItem = comment.Feed != null ? new FeedItem(comment.Feed) : null;
                    // Comments and answers share the mention text when the notification type is
                    // Mention; otherwise each has its own text.
                    Description = notification.NotificationType == NotificationType.Mention
                        ? TextResources.is_notification_mentioned_comment
                        : TextResources.is_notification_comment_photo;
                    break;
                case Answer answer:
                    Author = new GecoUserItem(answer.Author);
                    FeedItem = answer.Feed != null ? new FeedItem(answer.Feed) : null;
                    Description = notification.NotificationType == NotificationType.Mention
                        ? TextResources.is_notification_mentioned_comment
                        : TextResources.is_notification_answer_comment_photo;
                    break;
                case Feed feed:
                    Author = new GecoUserItem(feed.Author);
                    FeedItem = new FeedItem(feed);
                    Description = TextResources.is_notification_mentioned_post;
                    break;
                case Follow follow:
                    Author = new GecoUserItem(follow.UserOrigin);
                    FollowItem = new FollowItem(follow);
                    // A follow not yet validated reads as pending. A validated follow reads as
                    // mutual when MutualFollow is set, and as a new follower otherwise.
                    Description = !follow.Validated
                        ? TextResources.is_notification_follow_pending
                        : follow.MutualFollow ? TextResources.is_notification_mutual_follow : TextResources.is_notification_start_following_you;
                    break;
            }

            // These flags depend on FeedItem, FollowItem and Author, whose setters announce only
            // their own names, so the list would not redraw its buttons without these calls.
            OnPropertyChanged(nameof(IsFeedNotification));
            OnPropertyChanged(nameof(IsValidateButton));
            OnPropertyChanged(nameof(IsFollowButton));
        }

        /// <summary>
        /// After the user accepted the request or followed back.
        /// </summary>
        public void FollowAnswered()
        {
            // The follow or author state the flags read may have changed in place without a
            // property being set, so only the notices are raised again.
            OnPropertyChanged(nameof(IsValidateButton));
            OnPropertyChanged(nameof(IsFollowButton));
        }
    }
}
