/*
 * Builds one onboarding slide from a content, picking its text and image fields by path. A null
 * onboarding, content or field list leaves all three properties null.
 */
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// One onboarding slide: title, text and image.
    /// </summary>
    public class BCOnBoardingItem : ObservableObject
    {
        public const string TEXT_PATH = "text";
        public const string IMAGE_PATH = "image";

        public string Title { get; }

        public string Text { get; }

        public string Image { get; }

        public BCOnBoardingItem(BCOnBoarding onBoarding)
        {
            Title = onBoarding?.Content?.Title;
            Text = onBoarding?.Content?.ContentFields?.FirstOrDefault(field => field?.Path == TEXT_PATH)?.Value?.FirstOrDefault();
            // Only the first media of the first "image" field is used; with no such field or media
            // the chain stops and Image stays null.
            Image = onBoarding?.Content?.ContentFields?.FirstOrDefault(field => field?.Path == IMAGE_PATH)?.Media?.FirstOrDefault()?.Url.GetGraphQLUrlImage();
        }
    }
}
