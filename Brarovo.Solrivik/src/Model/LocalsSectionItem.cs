/*
 * Adds a bindable selection flag to a category item and exposes the home section id read from the
 * app configuration.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    public class LocalsSectionItem : CategoryItem
    {
        private bool isSelected;

        public LocalsSectionItem(Category category) : base(category, false)
        {
        }

        public bool IsSelected
        {
            get => this.isSelected;
            set => this.SetProperty(ref this.isSelected, value);
        }
    }

    public static class LocalsSectionTypeUtils
    {
        public const string HOME_GA = "home";

        /// <summary>
        /// Reads the homeSectionId entry from the configuration's LO dictionary on every access; a
        /// missing key throws KeyNotFoundException.
        /// </summary>
        public static string HomeCategoryId => (string)((System.Collections.Generic.Dictionary<string, object>)Comun.Services.ConfigurationFacade.Configuration.LO)["homeSectionId"];
    }
}
