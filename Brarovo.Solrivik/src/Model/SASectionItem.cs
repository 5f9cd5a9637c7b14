/*
 * A section tab built from a category. It adds the section type, resolved from the category id,
 * and a bindable selection flag.
 */
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    public class SASectionItem : CategoryItem
    {
        private SASectionType saSectionType;
        private bool isSelected;
        
        public SASectionType SASectionType
        {
            get => saSectionType;
            set => SetProperty(ref saSectionType, value);
        }
        
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        public SASectionItem(Category category) : base(category, false)
        {
            // A null category leaves SASectionType at its default enum value instead of resolving
            // it.
            if (category == null)
            {
                return;
            }
            
            // Ids that match none of the configured section ids resolve to Unknown.
            SASectionType = SASectionTypeUtils.GetSASectionTypeFromId(category.CategoryId);
        }
    }
}
