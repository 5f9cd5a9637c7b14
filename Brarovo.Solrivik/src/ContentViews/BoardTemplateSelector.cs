/*
 * Chooses a flow-list cell template per item: article and event items share one template and data
 * items use another, each given the container's binding context first.
 */
using DLToolkit.Forms.Controls;
using Brarovo.Solrivik.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    public class BoardTemplateSelector : FlowTemplateSelector
    {
        private readonly DataTemplate boardDataTemplate = new DataTemplate(typeof(BoardDataTemplate));
        private readonly DataTemplate boardArticleOrEventTemplate = new DataTemplate(typeof(BoardArticleOrEventTemplate));
        protected override DataTemplate OnSelectTemplate(object item, int columnIndex, BindableObject container)
        {
            if (item is BoardsItem board)
            {
                // Set on every board item, even one that gets no template below.
                board.ListViewColumnIndex = columnIndex;
                if (item is BoardsArticleItem || item is BoardsEventItem)
                {
                    // Both template instances are reused for all items, so this is reassigned on
                    // each selection.
                    this.boardArticleOrEventTemplate.SetValue(BoardArticleOrEventTemplate.ParentBindingContextProperty, container.BindingContext);
                    return this.boardArticleOrEventTemplate;
                }
                if (item is BoardsDataItem)
                {
                    this.boardDataTemplate.SetValue(BoardDataTemplate.ParentBindingContextProperty, container.BindingContext);
                    return this.boardDataTemplate;
                }
            }

            // Non-board items and other board kinds get null.
            return null;
        }
    }
}
