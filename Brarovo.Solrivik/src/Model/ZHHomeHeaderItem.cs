/*
 * Extracts the title and description for a home header from an article's content fields. Each
 * field's Path is matched against two keys, and the first value of each matching field is kept.
 * Fields with other paths are ignored, and a null article or field list leaves both properties
 * null.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    public class ZHHomeHeaderItem : ObservableObject
    {
        private const string TITLE_PATH = "title";
        private const string DESCRIPTION_PATH = "description";
        private string title;
        private string description;
        
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }
        
        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public ZHHomeHeaderItem(ArticleContent content)
        {
            if (content == null) {
                return;
            }
            
            if (content.Content?.ContentFields != null)
            {
                foreach (ContentField contentField in content.Content.ContentFields)
                {
                    // A null field matches no case; if a path appears twice, the later field's
                    // value wins.
                    switch (contentField?.Path)
                    {
                        case TITLE_PATH:
                            Title = contentField?.Value?.FirstOrDefault();
                            break;
                        case DESCRIPTION_PATH:
                            Description = contentField?.Value?.FirstOrDefault();
                            break;
                    }
                }
            }
        }
    }
}
