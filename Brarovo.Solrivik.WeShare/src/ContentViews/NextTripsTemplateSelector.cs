/*
 * Picks the row template for next-trip items in a flow list. Items whose advertisement is
 * published get the published template, other NextTripRequestItems get the requested one, and any
 * other item gets null. Before returning, it stores the container's BindingContext on the chosen
 * template so the row can reach the parent context.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.WeShare.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    public class NextTripsTemplateSelector : FlowTemplateSelector
    {
        /// <summary>
        /// Each template is built once per selector and reused for every item, so the parent
        /// context set on it is shared by all rows it creates.
        /// </summary>
        private readonly DataTemplate nextTripsPublishedDataTemplate  = new DataTemplate (typeof(WSNextTripsPublishedTemplate));
        private readonly DataTemplate nextTripsRequestedDataTemplate  = new DataTemplate (typeof(WSNextTripsRequestedTemplate));
        protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
        {
           
            if (item is NextTripRequestItem it )
            {
                
                if (it.Advertisement.IsPublished ) {
                    nextTripsPublishedDataTemplate.SetValue (WSNextTripsPublishedTemplate.ParentBindingContextProperty, container.BindingContext);
                    return this.nextTripsPublishedDataTemplate;
                }
                else {
                    nextTripsRequestedDataTemplate.SetValue (WSNextTripsRequestedTemplate.ParentBindingContextProperty,container.BindingContext);
                    return this.nextTripsRequestedDataTemplate;
                }

            }

            else
            {
                return null;
            }
        }
    }
}
