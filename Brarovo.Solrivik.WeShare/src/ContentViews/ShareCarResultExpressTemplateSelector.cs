/*
 * Chooses a flow-list cell template for each item: one-way trips get the plain express template,
 * and trips with a return get the return variant. The chosen template is handed the container's
 * binding context as its parent context, so each cell can reach the outer page's data.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.WeShare.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    public class ShareCarResultExpressTemplateSelector : FlowTemplateSelector
    {
        /// <summary>
        /// Both templates are built once per selector and reused for every item.
        /// </summary>
        private readonly DataTemplate tripOnlyGoingDataTemplate =
          new DataTemplate(typeof(ShareCarResultExpressTemplate));

        private readonly DataTemplate tripWithReturnDataTemplate =
          new DataTemplate(typeof(ShareCarResultWithReturnExpressTemplate));

        protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
        {
            var tripInfo = item as ShareCarItem;
            if (tripInfo != null)
            {
                if (tripInfo.IsOnlyGoing)
                {
                    this.tripOnlyGoingDataTemplate.SetValue(ShareCarResultExpressTemplate.ParentBindingContextProperty,
                      container.BindingContext);
                    return this.tripOnlyGoingDataTemplate;
                }
                else
                {
                    this.tripWithReturnDataTemplate.SetValue(ShareCarResultWithReturnExpressTemplate.ParentBindingContextProperty,
                      container.BindingContext);
                    return this.tripWithReturnDataTemplate;
                }
            }
            // A null item, or any item that is not a ShareCarItem, gets no template.
            return null;
        }
    }
}
