using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// A category as the lists and headers show it: its id, its name (first letter upper-cased
    /// when asked) and its name in the default locale.
    /// </summary>
    public class CategoryItem : ObservableObject
    {
        private string categoryId;
        private string name;
        private string nameDefault;

        public string CategoryId
        {
            get => categoryId;
            set => SetProperty(ref categoryId, value);
        }

        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        /// <summary>
        /// The name in the default locale (the name itself when it has no translations).
        /// </summary>
        public string NameDefault
        {
            get => nameDefault;
            set => SetProperty(ref nameDefault, value);
        }

        public CategoryItem(Category category, bool capitalize)
        {
            if (category == null)
            {
                return;
            }

            CategoryId = category.CategoryId;
            Name = capitalize ? category.CategoryName?.FirstCharToUpper() : category.CategoryName;
            NameDefault = category.Translatable?.GetDefaultName() ?? category.CategoryName;
        }

        public CategoryItem(string categoryId, string name, bool capitalize)
        {
            CategoryId = categoryId;
            Name = capitalize ? name?.FirstCharToUpper() : name;
            NameDefault = name;
        }

        public override string ToString() => Name;
    }
}
