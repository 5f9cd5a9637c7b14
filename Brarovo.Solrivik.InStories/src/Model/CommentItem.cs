/*
 * Keeps the text being written and, on each change, looks at the word that ends at the editor's
 * cursor to offer friends or hashtags. The search result fills Friends or Tags and opens at most
 * one of the two lists. A later edit, a selection or a failure closes them. MentionSelected writes
 * the chosen item over that word and moves the cursor after it. Without the editor's cursor
 * delegates, the cursor is taken as the end of the text.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using Brarovo.Solrivik.InStories.Service.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Model
{
    /// <summary>
    /// The text of a caption or comment being written. A word starting with '@' offers the
    /// user's friends to mention, a word starting with '#' offers matching hashtags.
    /// </summary>
    public class CommentItem : ObservableObject
    {
        private const int SUGGESTIONS_COUNT = 20;

        private readonly IFriendsService friendsService = DependencyService.Get<IFriendsService>();
        private readonly IHashtagService hashtagService = DependencyService.Get<IHashtagService>();

        #region Properties
        private string comment;
        private ObservableCollection<GecoUserItem> friends;
        private ObservableCollection<TagItem> tags;
        private bool mentionIsExpanded;
        private bool tagIsExpanded;
        /// <summary>
        /// The word the latest search was started for. An answer for any other word is dropped, and
        /// null means no answer is wanted.
        /// </summary>
        private string searchedWord;

        public string Comment
        {
            get => comment;
            set
            {
                if (SetProperty(ref comment, value))
                {
                    // The search starts without being awaited, so the setter returns at once. It
                    // only runs when the text really changed.
                    SearchMentionAsync().ConfigureAwait(false);
                }
            }
        }

        public ObservableCollection<GecoUserItem> Friends
        {
            get => friends;
            set => SetProperty(ref friends, value);
        }

        public ObservableCollection<TagItem> Tags
        {
            get => tags;
            set => SetProperty(ref tags, value);
        }

        public bool MentionIsExpanded
        {
            get => mentionIsExpanded;
            set => SetProperty(ref mentionIsExpanded, value);
        }

        public bool TagIsExpanded
        {
            get => tagIsExpanded;
            set => SetProperty(ref tagIsExpanded, value);
        }

        /// <summary>
        /// Given by the editor: reads its cursor position.
        /// </summary>
        public Func<int> CursorPosition { get; set; }

        /// <summary>
        /// Given by the editor: moves its cursor.
        /// </summary>
        public Action<int> SetCursorPosition { get; set; }
        #endregion

        /// <summary>
        /// Replaces the word being typed by the chosen user ("@username ") or tag ("#name ").
        /// </summary>
        public void MentionSelected(object mention)
        {
            string text;
            if (mention is GecoUserItem user)
                text = "@" + user.UserName;
            else if (mention is TagItem tag)
                text = tag.Name.AddHashtag();
            else
                return;

            string current = Comment ?? string.Empty;
            int end = GetCursor(current);
            int start = GetWordStart(current, end);

            // Example: for "hi @jo there" with the cursor after "@jo" (end 6, start 3) and user
            // "joan", the text becomes "hi @joan  there" and the cursor moves to 3 + 5 + 1 = 9.
            string newComment = current.Substring(0, start) + text + " " + current.Substring(end);
            ForceHideMention();
            // The field is set instead of Comment, so no new search starts for the inserted word.
            // The change is still announced to the editor.
            comment = newComment;
            OnPropertyChanged(nameof(Comment));
            SetCursorPosition?.Invoke(start + text.Length + 1);
        }

        public void ForceHideMention()
        {
            searchedWord = null;
            MentionIsExpanded = false;
            TagIsExpanded = false;
        }

        private async Task SearchMentionAsync()
        {
            string current = Comment ?? string.Empty;
            int end = GetCursor(current);
            int start = GetWordStart(current, end);
            // The word runs from the last whitespace before the cursor up to the cursor, so only
            // the part already typed is searched.
            string word = current.Substring(start, end - start);

            if (word.Length == 0 || (word[0] != '@' && word[0] != '#'))
            {
                ForceHideMention();
                return;
            }

            searchedWord = word;
            try
            {
                if (word[0] == '@')
                {
                    var follows = await friendsService.GetFriendsAsync(new FriendsRequest(SUGGESTIONS_COUNT, 0, word.Substring(1)));
                    // An answer that arrives after the text has moved on to another word, or after
                    // the lists were closed, is ignored.
                    if (searchedWord != word)
                        return;
                    // Follows without a destination user are skipped, and the list opens only if a
                    // friend is left.
                    Friends = new ObservableCollection<GecoUserItem>((follows ?? Enumerable.Empty<Follow>()).Where(f => f.UserDestination != null).Select(f => new GecoUserItem(f.UserDestination)));
                    TagIsExpanded = false;
                    MentionIsExpanded = Friends.Any();
                }
                else
                {
                    var foundTags = await hashtagService.GetTagsSearchAsync(new HashtagsSearchRequest(word.Substring(1), SUGGESTIONS_COUNT), false);
                    if (searchedWord != word)
                        return;
                    Tags = new ObservableCollection<TagItem>((foundTags ?? Enumerable.Empty<Tag>()).Select(t => new TagItem(t)));
                    MentionIsExpanded = false;
                    TagIsExpanded = Tags.Any();
                }
            }
            catch (Exception)
            {
                // Any service error just closes both lists.
                ForceHideMention();
            }
        }

        /// <summary>
        /// The editor's cursor, or the end of the text when the editor gives none.
        /// </summary>
        private int GetCursor(string text)
        {
            int cursor = CursorPosition?.Invoke() ?? text.Length;
            // A position outside 0..length falls back to the end of the text, which keeps the
            // Substring calls in range.
            return cursor < 0 || cursor > text.Length ? text.Length : cursor;
        }

        private static int GetWordStart(string text, int end)
        {
            int start = end;
            // Walks left while the previous character is not whitespace. Right after a space, or
            // at the start of the text, it returns end itself, giving an empty word.
            while (start > 0 && !char.IsWhiteSpace(text[start - 1]))
            {
                start--;
            }
            return start;
        }
    }
}
