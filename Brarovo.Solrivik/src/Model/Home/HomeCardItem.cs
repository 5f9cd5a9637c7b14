/*
 * Builds a bindable home card from a HomeCard content record. Reload copies the id, formatted
 * publish date and first tag, then walks the content fields and matches each field's Path against
 * the constants below to fill title, image, route and four boolean flags. Every assignment goes
 * through SetProperty. Reload can run again on an existing instance to refresh it in place, and
 * values whose fields are missing from the new card keep what they held before.
 */
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model.Home
{
    public class HomeCardItem : ObservableObject
    {
        /// <summary>
        /// Keys compared with ContentField.Path in Reload; a field whose path matches none of them
        /// is ignored.
        /// </summary>
        private const string TITLE_PATH = "title";
        private const string IMAGE_PATH = "image";
        private const string ROUTE_PATH = "route";
        private const string EXTERNAL_WEB_PATH = "is-external-web";
        private const string WEBVIEW_PATH = "is-a-web";
        private const string ALLOW_ORIENTATION_PATH = "allows-orientation-changes";
        private const string REQUIRE_PIN_PATH = "requires-pin";

        private string idHomeCard;
        public string IdHomeCard
        {
            get => idHomeCard;
            set => SetProperty(ref idHomeCard, value);
        }

        private string title;
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        private string date;
        public string Date
        {
            get => date;
            set => SetProperty(ref date, value);
        }

        private TagItem tag;
        public TagItem Tag
        {
            get => tag;
            // Only Reload sets the tag, from the card's first tag.
            private set => SetProperty(ref tag, value);
        }

        /// <summary>
        /// Image used when the card has no image field or that field carries no media; Reload falls
        /// back to the same name when an image field has no media.
        /// </summary>
        private string imageUrl = "transparent_pixel.png";
        public string ImageUrl
        {
            get => imageUrl; 
            set => SetProperty(ref imageUrl, value);
        }

        private string route;
        public string Route
        {
            get => route;
            set => SetProperty(ref route, value);
        }
        
        private bool allowRotation;
        public bool AllowRotation
        {
            get => allowRotation;
            set => SetProperty(ref allowRotation, value);
        }

        private bool isWebView;
        public bool IsWebView
        {
            get => isWebView;
            set => SetProperty(ref isWebView, value);
        }

        private bool isExternalWeb;
        public bool IsExternalWeb
        {
            get => isExternalWeb;
            set => SetProperty(ref isExternalWeb, value);
        }
        
        private bool requirePin;
        public bool RequirePin
        {
            get => requirePin;
            set => SetProperty(ref requirePin, value);
        }
        
        /// <summary>
        /// Leaves every property at its default until Reload is called.
        /// </summary>
        public HomeCardItem()
        {
        }

        public HomeCardItem(HomeCard homeCard)
        {
            Reload(homeCard);
        }

        public void Reload(HomeCard homeCard)
        {
            // A null card leaves the item unchanged rather than clearing it.
            if (homeCard == null) return;

            IdHomeCard = homeCard.Id;
            Date = homeCard.PublishDate.GetDateTimeString("/");
            // Only the first tag is kept; a null or empty Tags list sets Tag to null, because the
            // pattern fails on the null from FirstOrDefault.
            Tag = homeCard.Tags?.FirstOrDefault() is { } tagContent
                ? new TagItem(tagContent, true)
                : null;

            // Without content fields, title, image, route and the flags keep their previous
            // values, which are the defaults on a new item.
            if (homeCard.Content?.ContentFields != null)
            {
                foreach (ContentField contentField in homeCard.Content.ContentFields)
                {
                    // A null field switches on a null path, matches no case and is skipped; if a
                    // path repeats, the later field wins.
                    switch (contentField?.Path)
                    {
                        case TITLE_PATH:
                            // Only the first value is used; a missing or empty Value list gives a
                            // null title.
                            Title = contentField?.Value?.FirstOrDefault();
                            break;

                        case IMAGE_PATH:
                            Media media = contentField?.Media?.FirstOrDefault();
                            ImageUrl = media != null ? RouterUtils.GetGraphQLUrlImage(media.Url) : "transparent_pixel.png";
                            break;

                        case ROUTE_PATH:
                            Route = contentField?.Value?.FirstOrDefault();
                            break;
                        
                        case EXTERNAL_WEB_PATH:
                            string isExternalWebStringValue = contentField?.Value?.FirstOrDefault();
                            // A missing value leaves the flag as it was instead of setting it to
                            // false.
                            if (isExternalWebStringValue == null) break;
                            // The comparison is exact and case-sensitive: "true" gives true, while
                            // "True" or "1" gives false.
                            IsExternalWeb = isExternalWebStringValue.Equals("true");
                            break;
                        
                        case WEBVIEW_PATH:
                            string isWebViewStringValue = contentField?.Value?.FirstOrDefault();
                            if (isWebViewStringValue == null) break;
                            IsWebView = isWebViewStringValue.Equals("true");
                            break;
                        
                        case ALLOW_ORIENTATION_PATH:
                            string allowRotationStringValue = contentField?.Value?.FirstOrDefault();
                            if (allowRotationStringValue == null) break;
                            AllowRotation = allowRotationStringValue.Equals("true");
                            break;
                        case REQUIRE_PIN_PATH:
                            string requirePinStringValue = contentField?.Value?.FirstOrDefault();
                            // Same rule as the other flags: null keeps the old value, and only the
                            // exact text "true" sets it.
                            if (requirePinStringValue != null)
                            {
                                RequirePin = requirePinStringValue.Equals("true");
                            }
                            break;
                    }
                }
            }
        }
    }
}
