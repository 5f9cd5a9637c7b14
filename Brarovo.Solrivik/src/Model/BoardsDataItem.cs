/*
 * Adds a subtitle to a board item, taken from the first value of the content field whose path is
 * "subtitle". All other fields are ignored.
 */
using System.Linq;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    public class BoardsDataItem : BoardsItem
    {
        private const string SUBTITLE_PATH = "subtitle";

        private string subtitle;
        public string Subtitle
        {
            get
            {
                return this.subtitle;
            }
            set
            {
                SetProperty(ref this.subtitle, value);
            }
        }

        public BoardsDataItem(ArticleContent boardContent) : base(boardContent)
        {
            // For null content the base constructor still runs and Subtitle stays null.
            if (boardContent == null)
            {
                return;
            }

            if (boardContent.Content?.ContentFields != null)
            {
                foreach (ContentField field in boardContent.Content.ContentFields)
                {
                    string path = field?.Path;

                    // If several subtitle fields appear, the last one's value is kept.
                    if (path != null && path == SUBTITLE_PATH)
                    {
                        Subtitle = field?.Value?.FirstOrDefault();
                    }
                }
            }
        }
    }
}
