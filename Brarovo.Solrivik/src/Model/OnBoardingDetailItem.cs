/*
 * Builds one onboarding slide, preferring the linked Content's title, first field text and first
 * media url, and falling back to the record's own Title, Description and Media for each value that
 * stays null.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Content = Brarovo.Solrivik.Service.Model.ContentGraphQL.Content;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// One slide of the first-run onboarding: the content's title, its first text field and its
    /// first image.
    /// </summary>
    public class OnBoardingDetailItem : ObservableObject
    {
        public OnBoardingDetailItem(OnBoarding onBoarding)
        {
            Content content = onBoarding?.Content;
            Title = content?.Title ?? onBoarding?.Title;
            // Only the first field with a non-null Value is read; if its list is empty,
            // Description falls back instead of trying later fields.
            Description = content?.ContentFields?.FirstOrDefault(f => f.Value != null)?.Value.FirstOrDefault() ?? onBoarding?.Description;
            // Fields without media are skipped, so this takes the first media of any field, in
            // field order.
            Image = content?.ContentFields?.SelectMany(f => f.Media ?? Enumerable.Empty<Media>()).FirstOrDefault()?.Url ?? onBoarding?.Media;
        }

        public string Title { get; }

        public string Description { get; }

        public string Image { get; }
    }
}
