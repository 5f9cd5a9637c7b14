/*
 * Turns one evidence from the service into a bindable item. It copies ids, text and photo, and
 * composes an upper-case author line from name, country and work centre. It also decides whether
 * to offer a translation by comparing the evidence language with the app locale.
 */
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.Model.Participation
{
    /// <summary>
    /// One evidence of a participation: photo, text, author line and translation state.
    /// </summary>
    public class BCEvidenceItem : ObservableObject
    {
        private string contentId;
        private string description;
        private string translatedDescription;
        private string imageUrl;
        private string imageAssetId;
        private string user;
        private string authorId;
        /// <summary>
        /// Stays false when the evidence has no language, so no translation is offered then.
        /// </summary>
        private bool translatable;

        public string ContentId
        {
            get { return contentId; }
            set { SetProperty(ref contentId, value); }
        }

        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
        }

        public string TranslatedDescription
        {
            get { return translatedDescription; }
            set { SetProperty(ref translatedDescription, value); }
        }

        public string ImageUrl
        {
            get { return imageUrl; }
            set { SetProperty(ref imageUrl, value); }
        }

        /// <summary>
        /// Id of the photo in the image store, sent back when an evidence is edited.
        /// </summary>
        public string ImageAssetId
        {
            get { return imageAssetId; }
            set { SetProperty(ref imageAssetId, value); }
        }

        public string User
        {
            get { return user; }
            set { SetProperty(ref user, value); }
        }

        public string AuthorId
        {
            get { return authorId; }
            set { SetProperty(ref authorId, value); }
        }

        public bool Translatable
        {
            get { return translatable; }
            set { SetProperty(ref translatable, value); }
        }

        public BCEvidenceItem(BCEvidenceResponse evidence)
        {
            ContentId = evidence.ContentId;
            Description = evidence.Description;
            ImageUrl = evidence.ImageUrl;
            ImageAssetId = evidence.ImageAssetId;
            // A missing author leaves AuthorId null and, below, an empty author line.
            AuthorId = evidence.Author?.EmployeeId;
            // Same author line as observations and ideas.
            User = string.Join(" ", new string[] { evidence.Author?.FirstName?.ToUpper(), evidence.Author?.MiddleName?.ToUpper(), evidence.Author?.LastName?.ToUpper() }.Where(n => !string.IsNullOrEmpty(n)));
            // Appends the first country in upper case when there is one; for example "ANA LOPEZ"
            // becomes "ANA LOPEZ, ES".
            User = string.IsNullOrEmpty(evidence.Author?.CountryList?.FirstOrDefault()) ? User : User + ", " + evidence.Author.CountryList.FirstOrDefault().ToUpper();
            // The first work centre id is appended unchanged, without upper-casing, so the line
            // above can become "ANA LOPEZ, ES, 1234".
            User = string.IsNullOrEmpty(evidence.Author?.WorkCenterIdList?.FirstOrDefault()) ? User : User + ", " + evidence.Author.WorkCenterIdList.FirstOrDefault();

            if (!string.IsNullOrEmpty(evidence.Language))
            {
                string locale = LocalizeService.GetLocale().Replace('-', '_');
                string[] splitLocale = locale.Split('_');
                // For locale "es-ES", locale becomes "es_ES" and splitLocale[0] is "es". A
                // language "es_ES" contains both, so it is not translatable, while "en_US"
                // contains neither, so it is. Both tests are substring checks on the language
                // text.
                Translatable = !evidence.Language.Contains(locale) && !evidence.Language.Contains(splitLocale[0]);
            }
        }
    }
}
