/*
 * A category entry for the collections section that adds a bindable selection flag to the base
 * category item.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    public class SACollectionSectionItem : CategoryItem
    {
        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        public SACollectionSectionItem(Category category) : base(category, false)
        {
        }
    }
}
