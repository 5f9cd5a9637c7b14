/*
 * Builds PageTrack objects, each holding a URL and a title, for pages of the classifieds section.
 * Most pages are found by exact runtime type in a lookup table of creator delegates. Advertisement
 * list and form pages are built from their binding context instead, and the detail track is built
 * from an advertisement id. Every URL is the fixed base followed by a path constant and any extra
 * segments, each joined with a slash.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Tablon.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Factory
{
    public static class PageTrackFactory
    {
        /// <summary>
        /// Values are delegates rather than ready objects, so each call gets a fresh PageTrack.
        /// CreateTablonPageTrack appends to Url, and a shared instance would keep those changes.
        /// </summary>
        private static Dictionary<Type, Func<PageTrack>> pageTracksByType = new Dictionary<Type, Func<PageTrack>>()
        {
            { typeof(TBSearchPage), () => CreatePageTrack(PathConstants.CLASSIFIEDS_SEARCH, TitleConstants.CLASSIFIEDS_SEARCH) },
            { typeof(TBTermsPage), () => CreatePageTrack(PathConstants.CLASSIFIEDS_TERMS, TitleConstants.CLASSIFIEDS_TERMS) },
            { typeof(TBHomePage), () => CreatePageTrack(PathConstants.CLASSIFIEDS_HOME, TitleConstants.CLASSIFIEDS_HOME) },
            { typeof(TBUserAdvertisementsPage), () => CreatePageTrack(PathConstants.CLASSIFIEDS_ADVERTISEMENTS_USER, TitleConstants.CLASSIFIEDS_ADVERTISEMENTS_USER) },
            { typeof(TBNewsletterPage), () => CreatePageTrack(PathConstants.CLASSIFIEDS_NEWSLETTER, TitleConstants.CLASSIFIEDS_NEWSLETTER) },
            { typeof(TBInfoPage), () => CreatePageTrack(PathConstants.CLASSIFIEDS_HELP, TitleConstants.CLASSIFIEDS_HELP) },
        };

        /// <summary>
        /// The category and edition paths end with a slash because the methods below append an id
        /// directly to them.
        /// </summary>
        internal static class PathConstants
        {
            public const string CLASSIFIEDS_ADVERTISEMENT_DETAIL = "advertisement";
            public const string CLASSIFIEDS_SEARCH = "search";
            public const string CLASSIFIEDS_FAVORITES = "advertisement/favorites";
            public const string CLASSIFIEDS_CATEGORY = "advertisement/category/";
            public const string CLASSIFIEDS_ADVERTISEMENTS = "advertisement";
            public const string CLASSIFIEDS_TERMS = "legalTerms";
            public const string CLASSIFIEDS_HOME = "";
            public const string CLASSIFIEDS_HELP = "help";
            public const string CLASSIFIEDS_ADVERTISEMENT_EDITION = "myBoard/advertisements/";
            public const string CLASSIFIEDS_ADVERTISEMENT_PUBLISH = "myBoard/advertisements/create";
            public const string CLASSIFIEDS_ADVERTISEMENTS_USER = "myBoard/advertisements";
            public const string CLASSIFIEDS_NEWSLETTER = "myBoard/newsletter";
        }

        /// <summary>
        /// Titles paired with the paths of the same name.
        /// </summary>
        internal static class TitleConstants
        {
            public const string CLASSIFIEDS_ADVERTISEMENT_DETAIL = "Tablón: Detalle anuncio";
            public const string CLASSIFIEDS_SEARCH = "Tablón: Búsqueda";
            public const string CLASSIFIEDS_FAVORITES = "Tablón: Favoritos";
            public const string CLASSIFIEDS_ADVERTISEMENTS = "Tablón: Anuncios";
            public const string CLASSIFIEDS_TERMS = "Tablón: Términos y condiciones de uso";
            public const string CLASSIFIEDS_HOME = "Tablón: Home";
            public const string CLASSIFIEDS_HELP = "Tablón: Ayuda";
            public const string CLASSIFIEDS_ADVERTISEMENT_EDITION = "Tablón: Tu tablón > Edición anuncio";
            public const string CLASSIFIEDS_ADVERTISEMENT_PUBLISH = "Tablón: Tu tablón > Publicación anuncio";
            public const string CLASSIFIEDS_ADVERTISEMENTS_USER = "Tablón: Tu tablón > Tus anuncios";
            public const string CLASSIFIEDS_NEWSLETTER = "Tablón: Tu tablón > Newsletter";
        }

        /// <summary>
        /// Prefix of every tracked URL, added only in CreatePageTrack.
        /// </summary>
        private const string URL_BASE_CLASSIFIEDS = "/app-mobile-xamarin/appweb-tablonanunciosinet/index.html#";

        /// <summary>
        /// Lookup uses page.GetType(), so a subclass of a mapped page does not match. Extra
        /// parameters are appended as path segments; for example, a search page with "a" and "b"
        /// gives base + "search/a/b". A call with no extra arguments passes an empty array, which
        /// leaves the URL unchanged. Returns null for a type that is neither mapped nor one of the
        /// two fallback pages.
        /// </summary>
        public static PageTrack CreateTablonPageTrack(Page page, params string[] parameters)
        {
            pageTracksByType.TryGetValue(page.GetType(), out var pageTrackCreator);

            PageTrack pageTrack = pageTrackCreator?.Invoke();
            if (pageTrack != null && parameters != null)
            {
                pageTrack.Url = parameters.Aggregate(pageTrack.Url, (a, b) => a + "/" + b);
            }
            else if (pageTrack == null)
            {
                //En caso de que no haya ningun metodo que pueda crear este pagetrack
                if (page.GetType() == typeof(TBAdvertisementsPage))
                {
                    // Parameters are not applied to the fallback page tracks.
                    pageTrack = CreateAdvertisementPageTrack(page as TBAdvertisementsPage);
                }
                else if (page.GetType() == typeof(TBAdvertisementFormPage))
                {
                    pageTrack = CreateMyAdvertisementPageTrack(page as TBAdvertisementFormPage);
                }
            }
            return pageTrack;
        }

        private static PageTrack CreatePageTrack(string url, string title)
        {
            return new PageTrack(URL_BASE_CLASSIFIEDS + url, title);
        }

        /// <summary>
        /// Example: id "42" gives base + "advertisement/42".
        /// </summary>
        public static PageTrack CreateAdvertisementDetailPageTrack(String advertisementId)
        {
            PageTrack pageTrack = CreatePageTrack(PathConstants.CLASSIFIEDS_ADVERTISEMENT_DETAIL, TitleConstants.CLASSIFIEDS_ADVERTISEMENT_DETAIL);
            pageTrack.Url +=  "/" + advertisementId;

            return pageTrack;
        }

        /// <summary>
        /// Favourites take precedence over a category filter. The null-conditional chain means a
        /// missing paging or filter simply keeps the plain advertisements path.
        /// </summary>
        private static PageTrack CreateAdvertisementPageTrack(TBAdvertisementsPage advertisementPage)
        {
            if (advertisementPage == null)
            {
                return null;
            }

            var url = PathConstants.CLASSIFIEDS_ADVERTISEMENTS;
            var title = TitleConstants.CLASSIFIEDS_ADVERTISEMENTS;

            if (advertisementPage.BindingContext.IsFavsList)
            {
                url = PathConstants.CLASSIFIEDS_FAVORITES;
                title = TitleConstants.CLASSIFIEDS_FAVORITES;
            }
            else
            if (!string.IsNullOrEmpty(advertisementPage.BindingContext.AdvertisementsPaging?.Filter?.IdCategory))
            {
                //Se ha accedido desde una categoría
                url = PathConstants.CLASSIFIEDS_CATEGORY + advertisementPage.BindingContext.AdvertisementsPaging.Filter.IdCategory;
                // The category name is added to the title only when present, as in " > Pisos"; the
                // URL uses the category id either way.
                if (!string.IsNullOrEmpty(advertisementPage.BindingContext.AdvertisementsPaging.CategoryName))
                {
                    title += " > " + advertisementPage.BindingContext.AdvertisementsPaging.CategoryName;
                }
            }
            
            return CreatePageTrack(url, title);
        }

        /// <summary>
        /// Defaults to the publish track. An advertisement with a non-empty Id is being edited
        /// instead, so the edition path gets that Id appended, giving "myBoard/advertisements/" +
        /// Id.
        /// </summary>
        private static PageTrack CreateMyAdvertisementPageTrack(TBAdvertisementFormPage advertisementFormPage)
        {
            if (advertisementFormPage == null)
            {
                return null;
            }

            var url = PathConstants.CLASSIFIEDS_ADVERTISEMENT_PUBLISH;
            var title = TitleConstants.CLASSIFIEDS_ADVERTISEMENT_PUBLISH;

            if (!string.IsNullOrEmpty(advertisementFormPage.BindingContext.Advertisement?.Id))
            {
                url = PathConstants.CLASSIFIEDS_ADVERTISEMENT_EDITION + advertisementFormPage.BindingContext.Advertisement.Id;
                title = TitleConstants.CLASSIFIEDS_ADVERTISEMENT_EDITION;
            }

            return CreatePageTrack(url, title);
        }
    }
}
