/*
 * Page type tied to ISProfileViewModel through its generic base, adding no logic of its own.
 */
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.InStories.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Essentials;

namespace Brarovo.Solrivik.InStories.Pages
{
    public class ISProfilePageXaml : ModelBoundContentPage<ISProfileViewModel>
    {
        #region Constructors

        /// <summary>
        /// Does nothing beyond the base constructor, so any setup lives in ModelBoundContentPage.
        /// </summary>
        public ISProfilePageXaml() : base()
        {
        }

        #endregion //Constructors
    }
}
