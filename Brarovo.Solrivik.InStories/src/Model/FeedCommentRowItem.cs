/*
 * Turns a FeedComment and its answers into rows for a two-level comment list. A parent row is
 * built from the comment and builds one child row for each loaded answer. Each child carries a
 * parent id, which makes IsAnswer true. Text can be changed and announced, while the id, author
 * and date are fixed at construction.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Model;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Model
{
    /// <summary>
    /// One row of the comments list of a publication: a comment (parent row) or one of its
    /// answers (child row).
    /// </summary>
    public class FeedCommentRowItem : ObservableObject, ICommentRow
    {
        private string text;

        public string RowId { get; }

        /// <summary>
        /// The comment an answer belongs to; null for comments.
        /// </summary>
        public string ParentId { get; }

        public bool IsAnswer => ParentId != null;

        public GecoUserItem Author { get; }

        public string Text
        {
            get => text;
            set => SetProperty(ref text, value);
        }

        public DateTime? Date { get; }

        /// <summary>
        /// A null date becomes DateTime's default value before the time-since text is formed.
        /// </summary>
        public string DateText => Date.GetValueOrDefault().GetTimeSince(TimeSinceFormat.OnlyNumbers);

        public bool IsOwner => Author != null && Author.IsOwnUser;

        protected FeedCommentRowItem(string rowId, string parentId, GecoUser author, string text, DateTime? date)
        {
            RowId = rowId;
            ParentId = parentId;
            // An author item is always built. From a null user its fields stay empty, and IsOwner
            // is false.
            Author = new GecoUserItem(author);
            Text = text;
            Date = date;
        }
    }

    public class FeedCommentParentRowItem : FeedCommentRowItem, IParentCommentRow
    {
        public int ChildrenCount { get; set; }

        public IList<ICommentRow> Children { get; }

        public FeedCommentParentRowItem(FeedComment comment)
            : base(comment.Id, null, comment.Author, comment.Message, comment.Date)
        {
            // Taken from the comment's CountAnswers, not from the number of answers loaded into
            // Children.
            ChildrenCount = comment.CountAnswers;
            Children = new List<ICommentRow>();
            if (comment.Answers != null)
            {
                foreach (Answer answer in comment.Answers)
                {
                    Children.Add(new FeedCommentChildRowItem(answer, comment.Id));
                }
            }
        }
    }

    public class FeedCommentChildRowItem : FeedCommentRowItem, IChildCommentRow
    {
        public FeedCommentChildRowItem(Answer answer, string parentId)
            : base(answer.Id, answer.CommentParentId ?? parentId, answer.Author, answer.Text, answer.Date)
        {
        }
    }
}
