/*
 * Maps one ArticleContent onto bindable properties during construction. The id and the content's
 * own title are copied directly, then a single pass over the content fields fills Title, Intro,
 * Description and Video by matching each field's path against the constants below.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// The customer care page of a ZH sub-category: title, intro, description and a video, read
    /// from the article's content fields by path.
    /// </summary>
    public class ZHCustomerCareArticleItem : ObservableObject
    {
        /// <summary>
        /// Paths are matched by exact, case-sensitive comparison in the switch, so a field whose
        /// path is "Title" would not fill Title.
        /// </summary>
        private const string TITLE_PATH = "title";
        private const string INTRO_PATH = "intro";
        private const string DESCRIPTION_PATH = "description";
        private const string VIDEO_PATH = "video";

        private string title;
        private string intro;
        private string description;
        private ZHMediaItem video;

        public string IdZHCustomerCareArticle { get; }

        /// <summary>
        /// Taken from the content's own title, not from the "title" field, so it can differ from
        /// Title.
        /// </summary>
        public string TitleContent { get; }

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        public string Intro
        {
            get => intro;
            set => SetProperty(ref intro, value);
        }

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public ZHMediaItem Video
        {
            get => video;
            set => SetProperty(ref video, value);
        }

        /// <summary>
        /// A null article leaves every property null. Fields with other paths are ignored; only the
        /// first value or media of a field is used.
        /// </summary>
        public ZHCustomerCareArticleItem(ArticleContent content)
        {
            if (content == null)
            {
                return;
            }

            IdZHCustomerCareArticle = content.ContentId;
            TitleContent = content.Content?.Title;

            if (content.Content?.ContentFields != null)
            {
                foreach (ContentField contentField in content.Content.ContentFields)
                {
                    // A null field yields a null path, which matches no case and is skipped. When
                    // two fields share a path, the later one overwrites the earlier.
                    switch (contentField?.Path)
                    {
                        case TITLE_PATH:
                            Title = contentField.Value?.FirstOrDefault();
                            break;
                        case INTRO_PATH:
                            Intro = contentField.Value?.FirstOrDefault();
                            break;
                        case DESCRIPTION_PATH:
                            Description = contentField.Value?.FirstOrDefault();
                            break;
                        case VIDEO_PATH:
                            // A video field with no media still calls CreateZHVideoMediaItem,
                            // passing a null URL.
                            Video = ZHMediaItem.CreateZHVideoMediaItem(contentField.Media?.FirstOrDefault()?.Url);
                            break;
                    }
                }
            }
        }
    }
}
