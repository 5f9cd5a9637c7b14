/*
 * Chooses, for each item in a flow list, between a one-way and a round-trip result template, and
 * hands the chosen template the list container's binding context so its cells can reach the
 * parent's data.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.WeShare.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    public class ShareCarResultTemplateSelector : FlowTemplateSelector
    {
        /// <summary>
        /// Both templates are built once in the constructor and reused for every item.
        /// </summary>
        readonly DataTemplate tripOnlyGoingDataTemplate;
        readonly DataTemplate tripWithReturnDataTemplate;

        public ShareCarResultTemplateSelector()
        {
            tripOnlyGoingDataTemplate = new DataTemplate(typeof(ShareCarResultTemplate));
            tripWithReturnDataTemplate = new DataTemplate(typeof(ShareCarResultWithReturnTemplate));
        }

        protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
        {
            var rowItem = item as ShareCarItem;

            if (rowItem != null)
            {
                // Items marked only going get the one-way template; every other ShareCarItem gets
                // the return template.
                if (rowItem.IsOnlyGoing)
                {
                    tripOnlyGoingDataTemplate.SetValue(ShareCarResultTemplate.ParentBindingContextProperty,
                                                       container.BindingContext);
                    return tripOnlyGoingDataTemplate;
                }
                tripWithReturnDataTemplate.SetValue(ShareCarResultWithReturnTemplate.ParentBindingContextProperty,
                                                    container.BindingContext);
                return tripWithReturnDataTemplate;
            }

            // Items that are not a ShareCarItem, including null, get no template.
            return null;
        }
    }
}
