/*
 * Models a Journal article for both its list cell and its detail page. Reload copies the article's
 * metadata (id, dates, category, like and comment counts, tags) and then walks its content fields
 * once. Each field is matched by path to fill the title, lead, images, colours, text sections and
 * podcast sections. The constructor runs Reload once, and it may be called again with fresh
 * content. CreateMediaItem chooses between a video item and an image item and is shared with
 * JournalArticleSectionItem.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// A magazine (Journal) article: its list data (title, image, date), its detail (category,
    /// lead, colours, sections, podcasts, tags) and its likes and comments. A component article is
    /// the one of the journal's component structure.
    /// </summary>
    public class JournalArticleItem : ObservableObject
    {
        #region Constants

        private const string TITLE_PATH = "title";
        private const string LEAD_PATH = "lead";
        private const string IMAGE_PATH = "image";
        private const string IMAGE_DETAIL_PATH = "imageDetail";
        private const string COLOR_PATH = "color";
        /// <summary>
        /// Value of the colour field's selected option that switches the article to white text on
        /// black.
        /// </summary>
        private const string DARK_COLOR_OPTION = "dark";
        private const string SECTION_PATH = "section";
        private const string PODCASTS_PATH = "podcasts";

        #endregion

        #region Properties

        private string idArticle;
        private string title;
        private string lead;
        private string date;
        private string category;
        private bool allowsComments;
        private int countComments;
        private bool allowsLikes;
        private int countLikes;
        private bool iLike;
        /// <summary>
        /// Black on white is the default until a "color" field says otherwise.
        /// </summary>
        private Color foregroundColor = Color.Black;
        private Color backgroundColor = Color.White;
        private JournalMediaItem imageListMediaItem;
        private JournalMediaItem imageDetailMediaItem;
        private ObservableCollection<JournalArticleSectionItem> sections;
        private ObservableCollection<JournalPodcastSectionItem> podcastsSections;
        private ObservableCollection<Tag> tags;

        /// <summary>
        /// Set once by the constructor, before the first Reload.
        /// </summary>
        public bool IsComponentArticle { get; }

        /// <summary>
        /// Always the content's own title, whereas Title may be replaced by the article's "title"
        /// field.
        /// </summary>
        public string TitleContent { get; private set; }

        /// <summary>
        /// Day and month only; e.g. a publish date of 7 March gives "07/03". It is empty when there
        /// is no publish date.
        /// </summary>
        public string DateShort { get; private set; }

        public string IdArticle
        {
            get => idArticle;
            set => SetProperty(ref idArticle, value);
        }

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        public string Lead
        {
            get => lead;
            set => SetProperty(ref lead, value);
        }

        public string Date
        {
            get => date;
            set => SetProperty(ref date, value);
        }

        public string Category
        {
            get => category;
            set => SetProperty(ref category, value);
        }

        public bool AllowsComments
        {
            get => allowsComments;
            set => SetProperty(ref allowsComments, value);
        }

        public int CountComments
        {
            get => countComments;
            set => SetProperty(ref countComments, value);
        }

        public bool AllowsLikes
        {
            get => allowsLikes;
            set => SetProperty(ref allowsLikes, value);
        }

        public int CountLikes
        {
            get => countLikes;
            set => SetProperty(ref countLikes, value);
        }

        public bool ILike
        {
            get => iLike;
            set => SetProperty(ref iLike, value);
        }

        /// <summary>
        /// Colour of the texts over the article's background.
        /// </summary>
        public Color ForegroundColor
        {
            get => foregroundColor;
            set => SetProperty(ref foregroundColor, value);
        }

        public Color BackgroundColor
        {
            get => backgroundColor;
            set => SetProperty(ref backgroundColor, value);
        }

        /// <summary>
        /// The image of the article in the lists.
        /// </summary>
        public JournalMediaItem ImageListMediaItem
        {
            get => imageListMediaItem;
            set => SetProperty(ref imageListMediaItem, value);
        }

        /// <summary>
        /// The image heading the detail (the list image when the article has no other).
        /// </summary>
        public JournalMediaItem ImageDetailMediaItem
        {
            // The getter falls back to the list image when no detail image was set, so the detail
            // header can show the list picture.
            get => imageDetailMediaItem ?? imageListMediaItem;
            set => SetProperty(ref imageDetailMediaItem, value);
        }

        public ObservableCollection<JournalArticleSectionItem> Sections
        {
            get => sections;
            set => SetProperty(ref sections, value);
        }

        public ObservableCollection<JournalPodcastSectionItem> PodcastsSections
        {
            get => podcastsSections;
            set => SetProperty(ref podcastsSections, value);
        }

        public ObservableCollection<Tag> Tags
        {
            get => tags;
            set => SetProperty(ref tags, value);
        }

        #endregion

        #region Constructor

        public JournalArticleItem(ArticleContent content, bool isComponentArticle)
        {
            IsComponentArticle = isComponentArticle;
            Reload(content);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fills the item from the article; a null article leaves it as it is.
        /// </summary>
        public void Reload(ArticleContent content)
        {
            // Nothing is cleared first. A property whose field is missing from the new content
            // keeps the value from the previous load, e.g. the lead, the detail image and the
            // colours.
            if (content == null)
            {
                return;
            }

            IdArticle = content.ContentId;
            TitleContent = content.Content?.Title;
            // The content title is a default that the "title" field below overrides when that
            // field has a value.
            Title = content.Content?.Title;
            Date = content.PublishDate.GetDateTimeString("/");
            DateShort = content.PublishDate?.ToString("dd/MM", System.Globalization.CultureInfo.CurrentCulture) ?? string.Empty;
            Category = content.Categories?.FirstOrDefault()?.CategoryName;
            AllowsComments = content.AllowsComments;
            CountComments = content.CountComments;
            AllowsLikes = content.AllowsLikes;
            CountLikes = content.CountLikes;
            ILike = content.ILike;
            // Tags that are null or have an empty name are dropped; with no tags the collection is
            // empty, not null.
            Tags = new ObservableCollection<Tag>(content.Tags?.Where(t => !string.IsNullOrEmpty(t?.TagName)) ?? Enumerable.Empty<Tag>());

            // Built locally and assigned once at the end, so bindings receive one whole new
            // collection rather than items added one by one.
            var sectionItems = new ObservableCollection<JournalArticleSectionItem>();
            var podcastSectionItems = new ObservableCollection<JournalPodcastSectionItem>();

            // Fields are taken in content order. A repeated path overwrites the earlier value for
            // single values and appends for sections and podcasts.
            foreach (var field in content.Content?.ContentFields ?? Enumerable.Empty<ContentField>())
            {
                switch (field?.Path)
                {
                    case TITLE_PATH:
                        // An empty "title" field keeps the content title instead of blanking it.
                        Title = field.Value?.FirstOrDefault() ?? Title;
                        break;
                    case LEAD_PATH:
                        Lead = field.Value?.FirstOrDefault();
                        break;
                    case IMAGE_PATH:
                        ImageListMediaItem = CreateMediaItem(field.Media?.FirstOrDefault());
                        break;
                    case IMAGE_DETAIL_PATH:
                        ImageDetailMediaItem = CreateMediaItem(field.Media?.FirstOrDefault());
                        break;
                    case COLOR_PATH:
                        // Dark only when the first value of the first selected option equals
                        // "dark". Any other or missing option, e.g. "light", resets both colours
                        // to black on white.
                        bool dark = field.SelectedOptions?.FirstOrDefault()?.FirstOrDefault() == DARK_COLOR_OPTION;
                        ForegroundColor = dark ? Color.White : Color.Black;
                        BackgroundColor = dark ? Color.Black : Color.White;
                        break;
                    case SECTION_PATH:
                        // Each group of sub-fields in a "section" field becomes one section, in
                        // order; a field with no groups adds nothing.
                        foreach (var group in field.ContentFields ?? Enumerable.Empty<IEnumerable<ContentField>>())
                        {
                            sectionItems.Add(new JournalArticleSectionItem(group));
                        }
                        break;
                    case PODCASTS_PATH:
                        foreach (var group in field.ContentFields ?? Enumerable.Empty<IEnumerable<ContentField>>())
                        {
                            podcastSectionItems.Add(new JournalPodcastSectionItem(group));
                        }
                        break;
                }
            }

            Sections = sectionItems;
            PodcastsSections = podcastSectionItems;
            // When the content has no "imageDetail" field, the detail setter never runs, yet the
            // getter may now return the newly loaded list image, so listeners are told explicitly.
            OnPropertyChanged(nameof(ImageDetailMediaItem));
        }

        /// <summary>
        /// An image, or a video (its preview) when the media's type says so.
        /// </summary>
        internal static JournalMediaItem CreateMediaItem(Media media)
        {
            // No media gives no item, so a missing image leaves the property null.
            if (media == null)
            {
                return null;
            }

            // A video when any version's MIME type starts with "video", e.g. "video/mp4". With no
            // versions, or only "image/jpeg" ones, it is an image.
            bool isVideo = media.MediaVersions?.Any(v => v?.MimeType?.StartsWith("video") == true) == true;
            return isVideo ? JournalMediaItem.CreateJournalVideoMediaItem(media) : JournalMediaItem.CreateJournalImageMediaItem(media);
        }

        #endregion
    }
}
