/*
 * Exposes one ContentItem, given to the constructor, as a bindable property whose assignments go
 * through the base SetProperty.
 */
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;

namespace Brarovo.Solrivik.ViewModels
{
	public class FacilitiesContentHtmlDetailViewModel : BaseViewModel
    {
        ContentItem contentItem;
        public ContentItem ContentItem
        {
            get { return contentItem; }
            set
            {
                SetProperty(ref contentItem, value);
            }
        }

        public FacilitiesContentHtmlDetailViewModel(ContentItem item)
        {
            ContentItem = item;
        }
    }
}
