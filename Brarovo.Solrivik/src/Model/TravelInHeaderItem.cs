/*
 * Builds a header view model from an ArticleContent. It scans the content's GraphQL fields for one
 * whose path is "image" and turns that field's first media URL into a ThumbnailItem through
 * RouterUtils.GetGraphQLUrlImage. If the content or its field list is null, Image stays null.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System.Linq;
using Brarovo.Solrivik.Service.Model;
using GraphQLModel=Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    public class TravelInHeaderItem : ObservableObject
    {
        private const string IMAGE_PATH = "image";
        private ThumbnailItem image;

        public ThumbnailItem Image
        {
            get
            {
                return image;
            }

            set
            {
                SetProperty(ref image, value);
            }
        }

        public TravelInHeaderItem(ArticleContent content)
        {
            if (content == null)
            {
                return;
            }

            if (content.Content?.ContentFields != null)
            {
                foreach (GraphQLModel.ContentField item in content.Content.ContentFields)
                {
                    switch (item?.Path)
                    {
                        case IMAGE_PATH:
                            GraphQLModel.Media image = item?.Media?.FirstOrDefault();
                            if (image != null)
                            {
                                // If several "image" fields appear, the first one creates the
                                // thumbnail and each later one reloads that same instance, so the
                                // last media URL wins.
                                if (Image == null)
                                {
                                    Image = new ThumbnailItem(RouterUtils.GetGraphQLUrlImage(image.Url));
                                }
                                else
                                {
                                    Image.Reload(RouterUtils.GetGraphQLUrlImage(image.Url));
                                }
                            }
                            break;
                    }
                }
            }
        }
    }
}
