using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// Sub-category tab of a ZH section (stays, customer care) with a bindable selection flag; the
    /// base is always built with false.
    /// </summary>
    public class ZHSubcategoriesSectionItem : CategoryItem
    {
        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        public ZHSubcategoriesSectionItem(Category category) : base(category, false)
        {
        }
    }
}
