using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Model
{
    /// <summary>
    /// A subcategory of the activity category: its key, its name in the user's language, the
    /// untranslated name and the address of its image.
    /// </summary>
    public class SubcategoryItem : ObservableObject
    {
        private string key;
        public string Key
        {
            get { return key; }
            set { SetProperty(ref key, value); }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        private string defaultText;
        public string DefaultText
        {
            get { return defaultText; }
            set { SetProperty(ref defaultText, value); }
        }

        private string image;
        public string Image
        {
            get { return image; }
            set { SetProperty(ref image, value); }
        }

        private bool isChecked;
        /// <summary>
        /// Chosen in the activity filter.
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value); }
        }

        /// <summary>
        /// A null subcategory leaves every property null. The image lies under the activity
        /// category configured in WeShare["activityCategoryId"].
        /// </summary>
        public SubcategoryItem(Subcategory subcategory)
        {
            if (subcategory == null)
                return;

            Key = subcategory.Key;
            Name = subcategory.Name?.ToString();
            DefaultText = subcategory.Name?.DefaultText;
            if (!string.IsNullOrEmpty(subcategory.ImagePath))
            {
                Image = DependencyService.Get<ICategoryService>().GetSubcategoryImageURL(ConfigurationFacade.Configuration.WeShare["activityCategoryId"].ToString(), subcategory.ImagePath);
            }
        }
    }
}
