/*
 * Keeps comment rows as one flat, bindable list in which each parent row is followed by its child
 * rows and, when the parent reports more children than are loaded, by one LoadMoreAnswersRow
 * placeholder. Public Add, AddRange, Remove and ReplaceAnswer hand off to private helpers that
 * skip null input and skip parents or single children whose RowId is already present. Positions
 * are found by scanning the list for matching ParentId values. Only the two AddRange overloads
 * rebuild placeholders; single Add and Remove calls leave them as they are.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Model
{
    public class CommentsObservableCollection : ObservableCollection<ICommentRow>
    {
        public int ParentCommentsCount => this.Count(c => c is IParentCommentRow);

        /// <summary>
        /// Adds each parent with its children, then rebuilds the placeholder for every parent in
        /// the list, not only the new ones.
        /// </summary>
        public void AddRange(IList<IParentCommentRow> parentComment)
        {
            AddCommentRows(parentComment);
            IncludeLoadMoreChildRows();
        }

        public void Add(IParentCommentRow parentComment)
        {
            AddCommentRow(parentComment);
        }

        public void Add(IChildCommentRow childComment, bool lastPosition = true)
        {
            AddChildCommentRow(childComment, lastPosition);
        }

        /// <summary>
        /// With lastPosition false each child goes before the current first child, so a batch [a,
        /// b] ahead of an existing child x ends as b, a, x. The placeholder is then rebuilt for the
        /// given parent only.
        /// </summary>
        public void AddRange(IList<IChildCommentRow> childComments, IParentCommentRow parentComment, bool lastPosition = true)
        {
            AddChildCommentRows(childComments, lastPosition);
            IncludeLoadMoreChildRows(parentComment);
        }

        public void Remove(IParentCommentRow parentComment)
        {
            RemoveCommentRow(parentComment);
        }

        public void Remove(IChildCommentRow childComment)
        {
            RemoveChildCommentRow(childComment);
        }

        public void ReplaceAnswer(ICommentRow original, ICommentRow replace)
        {
            Replace(original, replace);
        }

        /// <summary>
        /// A null child yields null, because GetParentCommentRow returns null for a null or empty
        /// id.
        /// </summary>
        public IParentCommentRow GetParentComment(IChildCommentRow childRow)
        {
            return GetParentCommentRow(childRow?.ParentId);
        }

		public IParentCommentRow GetParentComment(string rowId)
		{
			return GetParentCommentRow(rowId);
		}

        private void AddCommentRows(IList<IParentCommentRow> parentComments)
        {
            if (parentComments == null)
            {
                return;
            }
            foreach (var comment in parentComments)
            {
                AddCommentRow(comment);
            }
        }

        private void AddCommentRow(IParentCommentRow parentComment)
        {
            // Only the parent's RowId is checked for duplicates; its Children are appended after
            // it with base.Add, which bypasses this class's positioning and duplicate checks.
            if (parentComment == null || this.Any(a => a.RowId == parentComment.RowId))
            {
                return;
            }
            base.Add(parentComment);
            if (parentComment.Children != null)
            {
                foreach (ICommentRow child in parentComment.Children)
                {
                    base.Add(child);
                }
            }
        }

        private void RemoveCommentRow(IParentCommentRow parentComment)
        {
            if (parentComment == null)
            {
                return;
            }
            base.Remove(parentComment);
            // GetAllChildRows also matches LoadMoreAnswersRow, so the parent's placeholder is
            // removed along with its children.
            var children = GetAllChildRows(parentComment.RowId);
            foreach (var child in children)
            {
                base.Remove(child);
            }
        }

        private void AddChildCommentRows(IList<IChildCommentRow> childComments, bool lastPosition = true)
        {
            if (childComments == null)
            {
                return;
            }
            foreach (var child in childComments)
            {
                AddChildCommentRow(child, lastPosition);
            }
        }

        private void AddChildCommentRow(IChildCommentRow childComment, bool lastPosition = true)
        {
            if (childComment == null || this.Any(a => a.RowId == childComment.RowId))
            {
                return;
            }
            // With lastPosition the child goes right after the parent's last real child, which
            // keeps it ahead of any placeholder; with no children it goes right after the parent.
            // If the parent is not in the list, the child is not added.
            if (lastPosition)
            {
                var lastFatherSon = GetChildCommentRows(childComment.ParentId).LastOrDefault();
                // When the parent has no children yet, LastOrDefault gives null and the code falls
                // back to the parent's position.
                var idx = IndexOf(lastFatherSon);
                if (idx != -1)
                {
                    Insert(idx + 1, childComment);
                    return;
                }
                var parent = GetParentCommentRow(childComment.ParentId);
                idx = IndexOf(parent);
                if (idx != -1)
                {
                    Insert(idx + 1, childComment);
                    return;
                }
            }
            else
            {
                // Inserting at the first child's index pushes that child down, so the new row
                // becomes the first child.
                var firstFatherSon = GetChildCommentRows(childComment.ParentId).FirstOrDefault();
                var idx = IndexOf(firstFatherSon);
                if (idx != -1)
                {
                    Insert(idx, childComment);
                    return;
                }
                var parent = GetParentCommentRow(childComment.ParentId);
                idx = IndexOf(parent);
                if (idx != -1)
                {
                    Insert(idx + 1, childComment);
                    return;
                }
            }            
        }

        private void RemoveChildCommentRow(IChildCommentRow child)
        {
            if (child == null)
            {
                return;
            }
            base.Remove(child);
        }

        private void IncludeLoadMoreChildRows()
        {
            // The parents are copied with ToList because each per-parent call removes and inserts
            // rows, which would break enumeration of the live collection.
            var parents = this.Where(c => c is IParentCommentRow).Cast<IParentCommentRow>().ToList();
            foreach (var parentComment in parents)
            {
                IncludeLoadMoreChildRows(parentComment);
            }
        }

        private void IncludeLoadMoreChildRows(IParentCommentRow parentComment)
        {
			if (parentComment == null)
			{
				return;
			}
			var loadedChilds = GetChildCommentRows(parentComment.RowId).Count;
			// The old placeholder is removed first so the search for the last row below does not
			// find it.
			var btn = this.FirstOrDefault(c => c.ParentId == parentComment.RowId && c is LoadMoreAnswersRow);
			if (btn != null)
			{
				base.Remove(btn);
			}
			// Example: ChildrenCount 5 with 2 loaded children puts a new placeholder after the
			// second child; with 5 loaded none is added. If no row has this parent's RowId as its
			// ParentId, no placeholder is inserted.
			if (loadedChilds < parentComment.ChildrenCount)
			{				
				var lastFatherSon = this.LastOrDefault(c => c.ParentId == parentComment.RowId);
				var idx = IndexOf(lastFatherSon);
				if (idx != -1)
				{
					Insert(idx + 1, new LoadMoreAnswersRow(parentComment.RowId));
				}
			}
        }

        private void Replace(ICommentRow originalItem, ICommentRow replaceItem)
        {
            // The original must be in the list, or idx is -1 and Insert throws
            // ArgumentOutOfRangeException. Listeners see a removal and then an addition, not a
            // single replace.
            var idx = IndexOf(originalItem);
            base.Remove(originalItem);
            this.Insert(idx, replaceItem);
        }

        private IParentCommentRow GetParentCommentRow(string rowParentId)
        {
            if (string.IsNullOrEmpty(rowParentId))
            {
                return null;
            }
            return this.FirstOrDefault(c => c is IParentCommentRow && c.RowId == rowParentId) as IParentCommentRow;
        }

        private IList<IChildCommentRow> GetChildCommentRows(string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                return null;
            }
            // Placeholders are excluded, so counts and positions refer to real answers only;
            // GetAllChildRows below includes them.
            return this.Where(c => c.ParentId == parentId && c is IChildCommentRow && !(c is LoadMoreAnswersRow)).Cast<IChildCommentRow>().ToList();
        }

        private IList<ICommentRow> GetAllChildRows(string parentId)
        {
            if (string.IsNullOrEmpty(parentId))
            {
                return null;
            }
            return this.Where(c => c is IChildCommentRow && c.ParentId == parentId).ToList();
        }
    }

    /// <summary>
    /// Every placeholder shares RowId "-1", so instances are told apart by ParentId and by
    /// reference.
    /// </summary>
    public class LoadMoreAnswersRow : IChildCommentRow
    {
        readonly string parentId;

        public string RowId => "-1";

        public string ParentId => parentId;

        public LoadMoreAnswersRow(string parentId)
        {
            this.parentId = parentId;
        }
    }
}
