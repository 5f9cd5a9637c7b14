/*
 * Declares a Xamarin.Forms page whose generic base takes TBAdvertisementImageGalleryViewModel as
 * its type argument; the page adds nothing of its own.
 */
using Brarovo.Solrivik.Comun.ViewModels;
using Xamarin.Forms;

using Brarovo.Solrivik.Tablon.ViewModels;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public class TBAdvertisementImageGalleryPageXaml : ModelBoundContentPage<TBAdvertisementImageGalleryViewModel>
    {
        #region CONSTRUCTOR

        #region TBAdvertisementImageGalleryPageXaml

        /// <summary>
        /// The constructor is empty, so any setup comes from the base class constructor, which runs
        /// first.
        /// </summary>
        public TBAdvertisementImageGalleryPageXaml()
        {
        }

        #endregion

        #endregion
    }
}
