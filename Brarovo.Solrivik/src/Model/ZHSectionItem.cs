/*
 * The constructor passes the category id and name to CategoryItem with false and stores the
 * section type. ZHHeaderItem.MarkSectionAsSelected then sets IsSelected on every tab, so only tabs
 * of the chosen type are true.
 */
namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// Header tab of one ZH section, with a bindable selection flag.
    /// </summary>
    public class ZHSectionItem : CategoryItem
    {
        private ZHSectionType zhSectionType;
        private bool isSelected;

        public ZHSectionType ZHSectionType
        {
            get => zhSectionType;
            set => SetProperty(ref zhSectionType, value);
        }

        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        public ZHSectionItem(ZHSectionType zhSectionType, string categoryId, string name) : base(categoryId, name, false)
        {
            ZHSectionType = zhSectionType;
        }
    }
}
