/*
 * Chooses an image, gallery or video template for each flow-list item and hands it the list
 * container and that container's binding context.
 */
using DLToolkit.Forms.Controls;
using Xamarin.Forms;
using Brarovo.Solrivik.InStories.Model;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    public class FeedTemplateSelector : FlowTemplateSelector
    {
        /// <summary>
        /// Each template is one shared instance, reused for every matching item.
        /// </summary>
        private readonly DataTemplate feedImageTemplate = new DataTemplate(typeof(FeedImageTemplate));
        private readonly DataTemplate feedGalleryTemplate = new DataTemplate(typeof(FeedGalleryTemplate));
        private readonly DataTemplate feedVideoTemplate = new DataTemplate(typeof(FeedVideoTemplate));

        protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
        {
            DataTemplate dataTemplateToReturn = feedImageTemplate;

            if (item is FeedItem feedItem)
            {
                // Gallery wins when an item has both flags; any other item falls back to the image
                // template.
                if (feedItem?.HasGallery == true)
                {
                    dataTemplateToReturn = feedGalleryTemplate;
                }
                else if (feedItem?.HasVideo == true)
                {
                    dataTemplateToReturn = feedVideoTemplate;
                }
            }

            // Because the templates are shared, these values are overwritten on each call and keep
            // the last container's.
            dataTemplateToReturn.SetValue(BaseTemplate.ParentBindingContextProperty, container.BindingContext);
            dataTemplateToReturn.SetValue(BaseTemplate.ParentContainerProperty, container);

            return dataTemplateToReturn;
        }
    }
}
