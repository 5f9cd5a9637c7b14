/*
 * Keeps the challenges home landing title, description and image. They are read from the content
 * fields by path at construction and again on every Reload call, so one instance is updated in
 * place through SetProperty.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// The landing of the challenges home: title, description and image read from the content
    /// fields by path.
    /// </summary>
    public class ChangemakerLandingItem : ObservableObject
    {
        private const string TITLE_PATH = "title";
        private const string DESCRIPTION_PATH = "description";
        private const string IMAGE_PATH = "image";

        private string title;
        private string description;
        private string imageUrl;

        public string Title { get => title; set => SetProperty(ref title, value); }
        public string Description { get => description; set => SetProperty(ref description, value); }
        public string ImageUrl { get => imageUrl; set => SetProperty(ref imageUrl, value); }

        public ChangemakerLandingItem(ChangemakerContent content)
        {
            Reload(content);
        }

        /// <summary>
        /// A null content leaves the current values.
        /// </summary>
        public void Reload(ChangemakerContent content)
        {
            if (content == null)
            {
                return;
            }

            var fields = content.Content?.ContentFields;
            // The content's own title is used when no "title" field value exists; a content with
            // no Content at all sets both Title and Description to null.
            Title = fields?.FirstOrDefault(f => f?.Path == TITLE_PATH)?.Value?.FirstOrDefault() ?? content.Content?.Title;
            Description = fields?.FirstOrDefault(f => f?.Path == DESCRIPTION_PATH)?.Value?.FirstOrDefault();
            // Only the first media of the "image" field is used, converted by GetGraphQLUrlImage.
            ImageUrl = RouterUtils.GetGraphQLUrlImage(fields?.FirstOrDefault(f => f?.Path == IMAGE_PATH)?.Media?.FirstOrDefault()?.Url);
        }
    }
}
