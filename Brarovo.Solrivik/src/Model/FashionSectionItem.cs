/*
 * Wraps a category as a fashion section and resolves its section type from the category id, with
 * selection state for the header.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
	public class FashionSectionItem : CategoryItem
	{
		private FashionSectionType fashionSectionType;
		private bool isSelected;

		public FashionSectionType FashionSectionType { get => fashionSectionType; set => SetProperty(ref fashionSectionType, value); }
		public bool IsSelected { get => isSelected; set => SetProperty(ref isSelected, value); }

		public FashionSectionItem(Category category): base(category, false)
		{
			// With a null category the type keeps its enum default, since base(category, false)
			// has already run.
			if (category == null)
			{
				return;
			}

			FashionSectionType = FashionSectionTypeUtils.GetFashionSectionTypeFromId(category.CategoryId);
		}
	}
}
