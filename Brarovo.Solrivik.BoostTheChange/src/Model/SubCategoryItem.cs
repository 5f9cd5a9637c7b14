using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// Bindable view of one subcategory (or of the category above it). Selected is the chip
    /// state; ISOthers marks the configured "others" subcategories.
    /// </summary>
    public class SubCategoryItem : ObservableObject
    {
        private string name;
        private string subCategoryId;
        private string parentId;
        private bool selected;
        private int? appearances;

        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        public string SubCategoryId
        {
            get { return subCategoryId; }
            set { SetProperty(ref subCategoryId, value); }
        }

        public string ParentId
        {
            get { return parentId; }
            set { SetProperty(ref parentId, value); }
        }

        public bool Selected
        {
            get { return selected; }
            set { SetProperty(ref selected, value); }
        }

        /// <summary>
        /// How many observations of a group carry it (REST detail of a group).
        /// </summary>
        public int? Appearances
        {
            get { return appearances; }
            set { SetProperty(ref appearances, value); }
        }

        public bool ISOthers => CategoriesUtils.IsOthersSubcategory(SubCategoryId);

        public SubCategoryItem()
        {
        }

        /// <summary>
        /// From a GraphQL category (the category itself, one of a content's categories or a
        /// subcategory read with its category); the name is shown in the app language when the
        /// service sends it translated.
        /// </summary>
        public SubCategoryItem(Category category)
        {
            string locale = LocalizeService.GetLocale().Replace('-', '_');
            Name = category?.Translatable?.Values?.FirstOrDefault(v => v.Key == locale)?.Value ?? category?.CategoryName;
            SubCategoryId = category?.CategoryId;
            ParentId = category?.ParentId;
        }

        /// <summary>
        /// From a subcategory listed under its category; the name is shown in the app language
        /// when the service sends it translated.
        /// </summary>
        public SubCategoryItem(Subcategory subcategory, string parentId)
        {
            string locale = LocalizeService.GetLocale().Replace('-', '_');
            Name = subcategory?.CategoryTranslatable?.Values?.FirstOrDefault(v => v.Key == locale)?.Value ?? subcategory?.Name;
            SubCategoryId = subcategory?.Id;
            ParentId = subcategory?.ParentId ?? parentId;
        }

        /// <summary>
        /// From a REST category entry (popular, activity, subcategories of an observation).
        /// </summary>
        public SubCategoryItem(BCSubcategory category)
        {
            Name = category?.CategoryName;
            SubCategoryId = category?.CategoryId;
            ParentId = category?.ParentCategoryId;
            Appearances = category?.Appearances;
        }

        public SubCategoryItem(SubCategoryItem item)
        {
            Name = item.Name;
            SubCategoryId = item.SubCategoryId;
            ParentId = item.ParentId;
            Selected = item.Selected;
        }
    }
}
