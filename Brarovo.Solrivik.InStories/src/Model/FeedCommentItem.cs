/*
 * Holds a feed comment for binding and refreshes it from a FeedComment through Reload, which the
 * constructor also uses. Each reload copies the id, message, date and answer count, and keeps the
 * same author item across reloads.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Model;
using System;

namespace Brarovo.Solrivik.InStories.Model
{
    public class FeedCommentItem : ObservableObject
    {
        #region Properties
        private string idComment;
        private GecoUserItem author;
        private string message;
        private DateTime? date;
        private int countAnswers;

        public string IdComment
        {
            get => idComment;
            set => SetProperty(ref idComment, value);
        }

        public GecoUserItem Author
        {
            get => author;
            set => SetProperty(ref author, value);
        }

        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }

        public DateTime? Date
        {
            get => date;
            set => SetProperty(ref date, value);
        }

        public int CountAnswers
        {
            get => countAnswers;
            set => SetProperty(ref countAnswers, value);
        }
        #endregion

        /// <summary>
        /// A null comment leaves every property at its default, with Author null.
        /// </summary>
        public FeedCommentItem(FeedComment feedComment)
        {
            Reload(feedComment);
        }

        /// <summary>
        /// A null comment leaves the item unchanged; the author item is reloaded in place.
        /// </summary>
        public void Reload(FeedComment feedComment)
        {
            if (feedComment == null)
                return;

            IdComment = feedComment.Id;
            Message = feedComment.Message;
            Date = feedComment.Date;
            CountAnswers = feedComment.CountAnswers;

            // A comment without an author keeps the author that was shown before.
            if (feedComment.Author != null)
            {
                // The first author builds the item, and later authors reload it in place, so views
                // bound to Author keep the same object.
                if (Author == null)
                    Author = new GecoUserItem(feedComment.Author);
                else
                    Author.Reload(feedComment.Author);
            }
        }
    }
}
