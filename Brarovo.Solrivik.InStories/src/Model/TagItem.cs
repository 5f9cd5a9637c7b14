/*
 * Wraps a service tag as a bindable item for hashtag rows. The Name and Appearances setters also
 * announce the properties derived from them: the '#' form of the name, the short count text, and
 * three flags that split the count into 1, 2 to 4, and 0 or more than 4, so that exactly one
 * wording label shows. Reload parses the appearance count from its text form.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.InStories.Service.Model;

namespace Brarovo.Solrivik.InStories.Model
{
    public class TagItem : ObservableObject
    {
        #region Properties
        private string idTag;
        private string name;
        private bool isFollowed;
        private long appearances;

        public string IdTag
        {
            get => idTag;
            set => SetProperty(ref idTag, value);
        }

        public string Name
        {
            get => name;
            set
            {
                SetProperty(ref name, value);
                // Hashtag has no setter, so it is announced here each time Name is set.
                OnPropertyChanged(nameof(Hashtag));
            }
        }

        /// <summary>
        /// The name with its leading '#'.
        /// </summary>
        public string Hashtag => Name == null ? null : Name.AddHashtag();

        public bool IsFollowed
        {
            get => isFollowed;
            set => SetProperty(ref isFollowed, value);
        }

        public long Appearances
        {
            get => appearances;
            set
            {
                // Each of the four derived properties reads Appearances, so all of them are
                // announced whenever it is set.
                SetProperty(ref appearances, value);
                OnPropertyChanged(nameof(AppearancesShort));
                OnPropertyChanged(nameof(IsOneAppearance));
                OnPropertyChanged(nameof(IsTwoToFourAppearance));
                OnPropertyChanged(nameof(IsZeroOrMoreThanFourAppearance));
            }
        }

        /// <summary>
        /// The count as shown next to the tag, e.g. 12500 gives "12.5k".
        /// </summary>
        public string AppearancesShort => Appearances.ToShortFormatLong();

        public bool IsOneAppearance => Appearances == 1;

        public bool IsTwoToFourAppearance => Appearances >= 2 && Appearances <= 4;

        /// <summary>
        /// The three flags cover every count exactly once. For example, 3 sets only
        /// IsTwoToFourAppearance, and 0 or 7 set only this one.
        /// </summary>
        public bool IsZeroOrMoreThanFourAppearance => Appearances == 0 || Appearances > 4;
        #endregion

        public TagItem(Tag tag)
        {
            Reload(tag);
        }

        /// <summary>
        /// A null tag leaves the item unchanged; appearances the server does not send count as 0.
        /// </summary>
        public void Reload(Tag tag)
        {
            if (tag == null)
                return;

            IdTag = tag.Id;
            Name = tag.Name;
            IsFollowed = tag.IsFollowed;
            // TryParse leaves count at 0 when the text is null or not a number, so "abc" and a
            // missing value both give 0, while "12" gives 12.
            long.TryParse(tag.Appearances, out long count);
            Appearances = count;
        }
    }
}
